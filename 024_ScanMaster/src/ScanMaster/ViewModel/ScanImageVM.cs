/*
 * Presents one scan image of a 2D scan project as an editable canvas. The view model builds a
 * WinForms canvas over the image's shape document and wires a canvas helper, a laser property
 * panel, a read-only script editor, a shape toolbar, property pages and a cycle time calculator
 * around it. It then routes ribbon commands, undo and redo, export, rename, delete and unit
 * changes to them. Edits are recorded on the canvas undo stack as action tokens holding
 * property-change commands. For marking, the same object reports the modes it offers, the area,
 * bounds and unit to mark, and writes vector images into a scan document. The abstract base passes
 * the generic editor hooks and the marking interface on to these members, so canvas setup must
 * finish in the constructor before anything reads Canvas, and Dispose tears the pieces down once.
 */
using A;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.UndoRedo;
using ScanMaster.View;
using ScanMaster.AppObject;
using ScanMaster.Designer.Framework;
using ScanMaster.CycleTimeViewer.BusinessLayer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using LaserPropertiesVM = A.LaserPropertiesPanelVM;
using ScanMasterDesigner.License;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScriptEditor.Intellisense;
using ScriptEditor.ViewModel;

namespace ScanMaster.ViewModel
{
    /// <summary>
    /// View model for one ScanImage; the DataTemplateView attribute ties it to ScanImageView. It
    /// owns the canvas control and the helpers built over it, and keeps a table of per-shape laser
    /// variable states keyed by an int id.
    /// </summary>
    [DataTemplateView(typeof(ScanImageView))]
    internal sealed class ScanImageVM : ImageVM, IScanImageVM, ILaserVariableService, IDisposable
    {
        /// <summary>
        /// The WinForms canvas created in ScanImageView_Initialize. Canvas and CanvasControl both
        /// hand it out, and Dispose detaches and disposes it.
        /// </summary>
        private Ixtador.Forms.Canvas m_canvasControl;
        private LaserPropertiesVM m_laserPropertiesVM;
        /// <summary>
        /// Cycle time calculator for this image. DisplayCycleTimeSimulation feeds it the selected
        /// shape ids, and Dispose stops it before disposing it.
        /// </summary>
        private CycleTimeCalculator m_cycleTimeViewInfo;
        /// <summary>
        /// Helper built over m_canvasControl. It supplies the undo and redo history lists,
        /// selection handling, unit changes and the context menu, and it serves as the property
        /// pages' shape service.
        /// </summary>
        private ScanImageCanvasUtility m_scanImageCanvasUtilityClass;
        /// <summary>
        /// Built on first read of Shape2DTreeVM, not in the constructor.
        /// </summary>
        private MultiSelectShapeTreeVM m_shape2DTreeVM;
        /// <summary>
        /// Maps an int id to a string state. AddShapeLaserVariableState only inserts ids that are
        /// not yet present, and UpdateShapeLaserVariableState only overwrites ids that are, so an
        /// id must be added before an update has any effect.
        /// </summary>
        private Dictionary<int, string> m_laserVariableStateDictionary;
        /// <summary>
        /// Set at the end of the first complete teardown, so later Dispose calls skip it.
        /// </summary>
        private bool m_disposed;
        private ScanImage m_scanImage;
        private Shape2DToolBarViewModel m_shapeToolBarVM;
        private PropertyPageTwoDViewModel m_shapePropertyPages;

        #region Constructor
        /// <summary>
        /// Order matters here. ScanImage must be set before ScanImageView_Initialize, which reads
        /// its shape document. The canvas and the canvas helper must exist before
        /// LaserPropertiesVM_Initialize, the toolbar's SetCanvas and the property page's service
        /// assignment, which all use them. Each initializer reports a failure and rethrows it, so
        /// the exception leaves the constructor.
        /// </summary>
        public ScanImageVM(ScanImage scanImage, TwoDScanProjectEditorVM scanProjectVM)
            : base(scanProjectVM)
        {
            ScanImage = scanImage;
            ScanImageView_Initialize();
            LaserPropertiesVM_Initialize();
            // The script editor only displays text that UpdateScanScriptText generates from the
            // laser settings, so it is read-only.
            ScriptEditorControlVM = new ScriptEditorControlVM();
            ScriptEditorControlVM.ReadOnly = true;
            ShapeToolBarVM = new Shape2DToolBarViewModel();
            ShapeToolBarVM.SetCanvas(Canvas);
            // The calculator gets the image, the project editor and that editor's scanning helper,
            // and keeps running until Dispose stops it.
            m_cycleTimeViewInfo = new CycleTimeCalculator(scanImage, scanProjectVM, scanProjectVM.Scan2DHelper.ScanningHelper);
            this.PropertyPage = new PropertyPageTwoDViewModel();
            // The property pages use the canvas helper created in ScanImageView_Initialize as
            // their shape service.
            this.PropertyPage.Shape2DPropertyPageService = m_scanImageCanvasUtilityClass;
            // Starts empty; entries come only through AddShapeLaserVariableState.
            m_laserVariableStateDictionary = new Dictionary<int, string>();
        }
        #endregion
        #region Public Property
        /// <summary>
        /// A stored value of 0 counts as unset. In that case the getter falls back to the unit type
        /// of the image's shape document. Once ChangeUnit stores a nonzero type, the stored value
        /// is returned instead.
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                if (GetFromStore(() => this.UnitType) == 0)
                {
                    return ScanImage.ShapeDocument.Units.UnitType;
                }
                else
                {
                    return GetFromStore(() => this.UnitType);
                }
            }
            set
            {
                SetToStore(() => this.UnitType, value);
            }
        }

        /// <summary>
        /// Same object as the private helper field. Other classes reach the canvas through it, for
        /// example ImageVM.ApplyZoom.
        /// </summary>
        public ScanImageCanvasUtility CanvasHelper
        {
            get
            {
                return m_scanImageCanvasUtilityClass;
            }
        }

        /// <summary>
        /// The editor's name is the image's DocumentName. A real change raises PropertyChanged and
        /// rebuilds the shape tree, building it first if Shape2DTreeVM had not been read yet.
        /// Assigning the current name does nothing.
        /// </summary>
        public override string Name
        {
            get
            {
                return ScanImage.DocumentName;
            }
            set
            {
                if (ScanImage.DocumentName != value)
                {
                    ScanImage.DocumentName = value;
                    RaisePropertyChanged(() => Name);

                    Shape2DTreeVM.UpdateShapeTree();
                }
            }
        }

        /// <summary>
        /// Visible means the Hidden bit of ScanImageAttributes is clear. The setter clears or sets
        /// only that bit and keeps every other attribute bit. The project editor cascades the
        /// attributes through the selected image list, passing this image, before the change is
        /// announced. Assigning the current value does nothing.
        /// </summary>
        public bool IsScanImageVisible
        {
            get
            {
                return (ScanImage.ScanImageAttributes & ScanImageAttributes.Hidden) ==
                    ScanImageAttributes.None;
            }
            set
            {
                if (value != IsScanImageVisible)
                {
                    if (value)
                    {
                        ScanImage.ScanImageAttributes &= ~ScanImageAttributes.Hidden;
                    }
                    else
                    {
                        ScanImage.ScanImageAttributes |= ScanImageAttributes.Hidden;
                    }
                    ScanProjectVM.CascadeSelectedScanImageListAttributes(ScanImage);
                    RaisePropertyChanged(() => IsScanImageVisible);
                }
            }
        }

        /// <summary>
        /// Same bit pattern as IsScanImageVisible, here for the NotMarkable bit. Unlike visibility,
        /// nothing is cascaded to other images.
        /// </summary>
        public bool IsMarkable
        {
            get
            {
                return (ScanImage.ScanImageAttributes & ScanImageAttributes.NotMarkable) ==
                    ScanImageAttributes.None;
            }
            set
            {
                if (value != IsMarkable)
                {
                    if (value)
                    {
                        ScanImage.ScanImageAttributes &= ~ScanImageAttributes.NotMarkable;
                    }
                    else
                    {
                        ScanImage.ScanImageAttributes |= ScanImageAttributes.NotMarkable;
                    }
                    RaisePropertyChanged(() => IsMarkable);
                }
            }
        }

        /// <summary>
        /// The setter clears the project tree's editor selection and selects this editor before
        /// writing the flag. Unlike the attribute setters, it runs and notifies even when the value
        /// does not change.
        /// </summary>
        public bool IsStreamed
        {
            get { return ScanImage.IsStreamed; }
            set
            {
                ScanProjectVM.ScanProjectTreeVM.ClearEditorSelection();
                IsSelected = true;
                ScanImage.IsStreamed = value;
                RaisePropertyChanged(() => IsStreamed);
            }
        }
        /// <summary>
        /// Each read returns a new command. Both streaming commands go through the IsStreamed
        /// setter, so they also move the selection to this editor.
        /// </summary>
        public DelegateCommand EnableStreamingCommand
        {
            get
            {
                return new DelegateCommand(EnableStreaming);
            }
        }

        public DelegateCommand DisableStreamingCommand
        {
            get
            {
                return new DelegateCommand(DisableStreaming);
            }
        }
        private void EnableStreaming()
        {
            IsStreamed = true;
        }

        private void DisableStreaming()
        {
            IsStreamed = false;
        }

        /// <summary>
        /// Fixed editor kind reported to the editor framework.
        /// </summary>
        public override EditorKind EditorType
        {
            get { return EditorKind.A; }
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public ScanImage ScanImage
        {
            get { return m_scanImage; }
            private set { m_scanImage = value; }
        }
        /// <summary>
        /// Kept in the property store so the view can bind to it. The constructor assigns it, and
        /// Dispose calls its OnRemoving.
        /// </summary>
        public ScriptEditorControlVM ScriptEditorControlVM
        {
            get
            {
                return GetFromStore(() => this.ScriptEditorControlVM);
            }
            set
            {
                SetToStore(() => this.ScriptEditorControlVM, value);
            }
        }
        /// <summary>
        /// Read directly from the canvas undo stack. ExecuteCommand checks it before it calls
        /// UndoLastAction.
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                return Canvas.UndoRedoStack.CanUndo;
            }
        }

        /// <summary>
        /// Read directly from the canvas undo stack. ExecuteCommand checks it before it calls
        /// RedoLastAction.
        /// </summary>
        public override bool CanRedo
        {
            get
            {
                return Canvas.UndoRedoStack.CanRedo;
            }
        }

        /// <summary>
        /// The history lists come from the canvas helper rather than the stack itself.
        /// </summary>
        public override UndoRedoHistoryVM UndoHistoryData
        {
            get
            {
                return m_scanImageCanvasUtilityClass.UndoHistoryData;
            }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get
            {
                return m_scanImageCanvasUtilityClass.RedoHistoryData;
            }
        }

        public LaserPropertiesVM LaserPropertiesVM
        {
            get
            {
                return m_laserPropertiesVM;
            }
        }

        public Shape2DToolBarViewModel ShapeToolBarVM
        {
            get { return m_shapeToolBarVM; }
            private set { m_shapeToolBarVM = value; }
        }

        /// <summary>
        /// Setting it to true regenerates the script text so the read-only editor shows the current
        /// laser settings. Setting it to false skips that step. In both cases the project service's
        /// C is called afterwards. While it is true, CanExecuteCommand disables the canvas editing,
        /// zoom and pan commands and enables Copy for the script text.
        /// </summary>
        public override bool CodeViewSelected
        {
            get
            {
                return GetFromStore(() => CodeViewSelected);
            }
            set
            {
                SetToStore(() => CodeViewSelected, value);
                if (value == true)
                {
                    UpdateScanScriptText();
                }
                ScanProjectVM.TwoDScanProjectService.C();
            }
        }

        /// <summary>
        /// Reads the field directly, not the property store, so it still returns the control after
        /// Dispose has set CanvasControl to null.
        /// </summary>
        public override ICanvas Canvas
        {
            get
            {
                return m_canvasControl;
            }
        }

        /// <summary>
        /// Bound value for the view. ScanImageView_Initialize stores the created control here, and
        /// Dispose sets it back to null.
        /// </summary>
        public Ixtador.Forms.Canvas CanvasControl
        {
            get
            {
                return GetFromStore(() => CanvasControl);
            }
            set
            {
                SetToStore(() => CanvasControl, value);
            }
        }

        /// <summary>
        /// The editor stands for its own image, so the interface returns this instance.
        /// </summary>
        ScanImageVM IScanImageVM.ScanImageVM
        {
            get { return this; }
        }

        /// <summary>
        /// A new command on each read. ExportImage's result is not passed on.
        /// </summary>
        public DelegateCommand ExportCommand
        {
            get { return new DelegateCommand(() => ExportImage()); }
        }

        /// <summary>
        /// True only when the ExportSvi feature is licensed and the user holds both the image
        /// export right and the project export right. CanExecuteCommand's Export case checks only
        /// the licence and the image export right.
        /// </summary>
        public bool CanExecuteExport
        {
            get
            {
                if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ExportSvi))
                {
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.TwoDImage.Export) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ExportProject))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool CanExecuteRename
        {
            get
            {
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename);
            }
        }

        /// <summary>
        /// Deleting the image as a project element needs the Delete feature and the image
        /// add/remove right. The canvas Delete command in CanExecuteCommand uses the canvas Modify
        /// right instead.
        /// </summary>
        public override bool CanExecuteDelete
        {
            get
            {
                if (FeatureManager.Allows(FeatureMatrix.Marking.Standard.Delete))
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.TwoDImage.AddRemove);
                }
                return false;
            }
        }

        public bool CanChangeVisibility
        {
            get
            {
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementVisibilityChange);
            }
        }

        public bool CanChangeMarkingEnableDisable
        {
            get
            {
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementMarkingEnableDisable);
            }
        }

        public CycleTimeCalculator CycleTimeViewInfo
        {
            get { return m_cycleTimeViewInfo; }
        }

        /// <summary>
        /// The first read builds the tree over the canvas helper, which is passed for two roles,
        /// and over the canvas. It then selects the canvas's current layer through the helper, with
        /// false as the second argument. Every later read returns the same tree.
        /// </summary>
        public MultiSelectShapeTreeVM Shape2DTreeVM
        {
            get
            {
                if (m_shape2DTreeVM == null)
                {
                    m_shape2DTreeVM = new MultiSelectShapeTreeVM(m_scanImageCanvasUtilityClass, m_scanImageCanvasUtilityClass, Canvas);
                    m_scanImageCanvasUtilityClass.SelectLayer(Canvas.CurrentLayer, false);
                }
                return m_shape2DTreeVM;
            }
        }
        public PropertyPageTwoDViewModel PropertyPage
        {
            get { return m_shapePropertyPages; }
            set { m_shapePropertyPages = value; }
        }
        /// <summary>
        /// After storing the value, the composite image editor recomputes its own selection state.
        /// This is skipped while the project tree's SuppressParentPropertyUpdate is set.
        /// </summary>
        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
                if (!ScanProjectVM.ScanProjectTreeVM.SuppressParentPropertyUpdate)
                {
                    ScanProjectVM.CompositeImageVM.UpdateIsSelected();
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see and can change the same entries.
        /// </summary>
        public Dictionary<int, string> SerailizationStateDictionary { get { return m_laserVariableStateDictionary; } }
        #endregion

        #region Private Function
        /// <summary>
        /// To Initialize all data and control inside the Laser Properties tab
        /// </summary>
        private void LaserPropertiesVM_Initialize()
        {
            // Kept outside the try block so the catch block can pass whatever was built to the
            // exception handler.
            ScanMaster.UndoRedo.IxtadorLaserPropertyBinder laserPropertiesModel = null;
            try
            {
                laserPropertiesModel = new ScanMaster.UndoRedo.IxtadorLaserPropertyBinder(ScanProjectVM.TwoDScanProjectService.ApplicationService, ScanProjectVM, this);
                // Closing the image material library editor only redraws the canvas through
                // StateHasChanged. Closing the vector one runs the selection-changed path again
                // through OnLaserStateReset.
                laserPropertiesModel.CloseCommandsForImageMaterialLibraryEditor += new EventHandler(StateHasChanged);
                laserPropertiesModel.CloseCommandsForVectorMaterialLibraryEditor += new EventHandler(OnLaserStateReset);
                // The binder is given the canvas undo stack and the image before the panel view
                // model is built around it. ResetDefaults then runs on the finished panel.
                laserPropertiesModel.LaserPropertyChanged(Canvas.UndoRedoStack);
                laserPropertiesModel.ScanImagePropertyChanged(ScanImage);
                m_laserPropertiesVM = new LaserPropertiesVM(laserPropertiesModel);
                m_laserPropertiesVM.ResetDefaults();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, laserPropertiesModel);
                throw;
            }
        }
        /// <summary>
        /// Initialise the Scan Image View which contains all canvas interface operation
        /// </summary>
        private void ScanImageView_Initialize()
        {
            // Kept outside the try block so the handler can receive it when setting the parent
            // form fails.
            Window mainWindow = null;
            try
            {
                // The canvas fills its host. The operation, inserting and dialog factories it
                // receives are given this editor and the project services, so actions started on
                // the canvas call back into this project.
                m_canvasControl = new Ixtador.Forms.Canvas();
                m_canvasControl.Dock = DockStyle.Fill;
                m_canvasControl.SetCanvasOperationActionFactory(new ScanImageOperationActionFactory(this, ScanProjectServices));
                m_canvasControl.SetInsertingActionFactory(new CustomInsertingActionFactory(this, ScanProjectServices));
                m_canvasControl.SetDialogFactory(new CustomCanvasDialogFactory(ScanProjectServices));

                // The canvas's current document first takes the image's units, and then the
                // image's own shape document replaces it as the canvas document.
                Canvas.Document.Units = ScanImage.ShapeDocument.Units;
                Canvas.Document = ScanImage.ShapeDocument;

                // The helper is created only after the canvas holds the image's document.
                m_scanImageCanvasUtilityClass = new ScanImageCanvasUtility(ScanProjectServices, this, m_canvasControl);

                CanvasControl = m_canvasControl;
                // The WPF main window becomes the canvas's parent form through
                // CanvasConfigurationUtility.
                mainWindow = System.Windows.Application.Current.MainWindow;
                CanvasConfigurationUtility.SetCanvasParentForm(Canvas, mainWindow);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, mainWindow);
                throw;
            }
        }

        /// <summary>
        /// Walks the shapes depth first, descending into groups through ShapeList and into polar
        /// and rectangular arrays through BasicShapeList. The first raster image or drill shape
        /// found shows an error message and returns false, and each enclosing level returns false
        /// at once as well. A list with neither, including an empty list, returns true.
        /// </summary>
        private bool VectorImage_ValidateShapeForExport(IEnumerable<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.ShapeType == IxtadorShapeType.Image)
                {
                    DialogResult userSelection = MessageBoxUtil.ShowError(MJJ.ErrorMsg_ScanImageEditor_RasterImageFoundNotExported);
                    return false;
                }
                else if (shape.ShapeType == IxtadorShapeType.Group)
                {
                    IxtadorGroup subshape = shape as IxtadorGroup;
                    if (!VectorImage_ValidateShapeForExport(subshape.ShapeList))
                    {
                        return false;
                    }
                }
                else if (shape.ShapeType == IxtadorShapeType.PolarArray)
                {
                    IxtadorPolarArray subshape = shape as IxtadorPolarArray;
                    if (!VectorImage_ValidateShapeForExport(subshape.BasicShapeList))
                    {
                        return false;
                    }
                }
                else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
                {
                    IxtadorRectangularArray subshape = shape as IxtadorRectangularArray;
                    if (!VectorImage_ValidateShapeForExport(subshape.BasicShapeList))
                    {
                        return false;
                    }
                }
                else if (shape.ShapeType == ScanMaster.Data.Shapes.DrillShape.DrillShapeType)
                {
                    MessageBoxUtil.ShowError(MJJ.ErrorMsg_ScanImageEditor_DrillShapeFoundNotExported);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Redraws after shapes change and then refreshes laser state. For each changed image that
        /// has an extender and PixelModulation.None, the effective laser properties are worked out
        /// from the shape, a composite index searcher over the document, the image's default laser
        /// properties and the document. A clone of them is then stored on the shape, so the shape
        /// does not share the object that GetShapeLaserProperties returned.
        /// </summary>
        private void CanvasHelper_ShapeModified(object sender, ShapeEventArgs e)
        {
            try
            {
                // A copy of the selection is passed, so SelectShapes gets a snapshot rather than
                // the live SelectedShapes collection it is about to replace.
                Canvas.SelectShapes(new List<IxtadorShape>(Canvas.SelectedShapes));
                Canvas.UpdateDrawing();
                m_scanImageCanvasUtilityClass.UpdateCanvas();

                foreach (IxtadorShape shape in e.Shapes)
                {
                    IxtadorImage image = shape as IxtadorImage;
                    if (image != null)
                    {
                        if (image.Extender != null)
                        {
                            var pixelModulation = image.Extender.GetProperty<ImageProperties>(ImageProperties.ImagePropertiesPropertyName).PixelModulation;
                            LaserProperties imageLaserPropertyValue = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(image, new ShapeCompositeIndexSearcher(ScanImage.ShapeDocument), ScanImage.LaserProperties, ScanImage.ShapeDocument);

                            // Unmodulated images get a plain clone of the effective laser
                            // properties. Other modulation kinds are left as they are.
                            if (pixelModulation == PixelModulation.None)
                            {
                                LaserPropertiesUtilityFunctions.SetShapeLaserProperties(shape, imageLaserPropertyValue.Clone());
                            }
                        }
                    }
                }

                // The laser panel gets the changed shapes last, after their laser properties have
                // been written.
                m_laserPropertiesVM.SelectShapes(e.Shapes);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Only redraws the canvas; errors are reported and rethrown.
        /// </summary>
        private void StateHasChanged(object sender, EventArgs e)
        {
            try
            {
                Canvas.UpdateDrawing();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Runs the helper's selection-changed path again with the unchanged selection.
        /// </summary>
        private void OnLaserStateReset(object sender, EventArgs e)
        {
            RefreshShapeSelection();
        }

        /// <summary>
        /// Returns true only after the SVI file is written. It returns false when PopupLicense
        /// refuses the feature or the save dialog is cancelled. Before the dialog opens, the editor
        /// selection moves to this image and the shapes are validated, which may show error
        /// messages about raster images or drill shapes.
        /// </summary>
        private bool ExportImage()
        {
            SaveFileDialog saveFileDialog = null;
            FileStream modelFileStream = null;
            try
            {
                if (FeatureManager.PopupLicense(FeatureMatrix.Marking.ImportExport.ExportSvi))
                {
                    ScanProjectVM.ScanProjectTreeVM.ClearEditorSelection();
                    IsSelected = true;
                    // The dialog proposes the document name without its extension, so "Logo.svi"
                    // becomes "Logo", and it restores the previous directory after closing.
                    saveFileDialog = new SaveFileDialog
                    {
                        FileName = Path.GetFileNameWithoutExtension(ScanImage.DocumentName),
                        Filter = ScanMasterDesignerMessage.StaticVectorImageFilterName,
                        RestoreDirectory = true,
                    };

                    this.VectorImage_ValidateShapeForExport(Canvas.Document);

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        SviFileWriter vectorImageWriter = new SviFileWriter();
                        // FileMode.Create replaces an existing file of that name. If Write throws,
                        // the open stream goes to the exception handler and the exception is
                        // rethrown.
                        modelFileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                        vectorImageWriter.Write(
                            modelFileStream,
                            Canvas.Document,
                            ScanImage.LaserProperties,
                            ScanProjectServices);
                        modelFileStream.Close();
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, saveFileDialog, modelFileStream);
                throw;
            }
        }

        /// <summary>
        /// Applies one move, rotate or scale from the image extension parameters to the shapes of
        /// every layer as a single undoable action. The selection is cleared first, and the token's
        /// log message names the action, with move as the default. The parameters are given in the
        /// project's default unit and are converted to document units. Each shape is cloned before
        /// it changes, and the clone and the changed shape become a property-change command. The
        /// token is returned to the stack at the end, followed by a helper update and a redraw.
        /// </summary>
        private void MoveRotateScaleCommand(ScanMaster.Service.ImageExtensionParams param)
        {
            Single conversionFactorX = 1;
            Single conversionFactorY = 1;
            Canvas.SelectShapes(new List<IxtadorShape>());
            string logMessage = MJJ.DynamicUIData_ScanImageEditor_ImageMoveCmd;
           
            
            if (param.Action == ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Rotate)
            {
                logMessage = MJJ.DynamicUIData_ScanImageEditor_ImageRotateCmd;
            }

            if (param.Action == ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Scale)
            {
                logMessage = MJJ.DynamicUIData_ScanImageEditor_ImageScaleCmd;
            }

            ActionToken actionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, logMessage);
            Unit documentUnits = ScanImage.ShapeDocument.Units;
            // The factors stay 1 when the document already uses the project's default unit type.
            // Otherwise both get the size of one default unit in document units. For example, if
            // that is 0.1, an XOffset of 20 moves shapes by 2 document units and a reference point
            // at (30, 40) becomes (3, 4).
            if (documentUnits.UnitType != ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit.UnitType)
            {
                conversionFactorX = Unit.ConvertToUnits(
                    ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, 
                    ScanImage.ShapeDocument.Units,      
                    1);
                conversionFactorY = Unit.ConvertToUnits(
                    ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, 
                    ScanImage.ShapeDocument.Units, 
                    1);
            }

            int layerProcessingOrder = 0;

            foreach (IxtadorLayer layer in ScanImage.ShapeDocument.LayerList)
            {
                IList<IxtadorShape> shapeList = new List<IxtadorShape>();
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    shapeList.Add(shape);
                    // Hatches get their patterns rotated during this collecting pass. The helper
                    // rotates them around the reference point scaled into document units and adds
                    // its commands to the same token.
                    if (shape.ShapeType == IxtadorShapeType.Hatch)
                    {
                        IxtadorHatch hatch = shape as IxtadorHatch;
                        if (param.Action == ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Rotate)
                        {
                            IxtadorPoint rotationReferencePoint = param.ReferencePoint;
                            rotationReferencePoint.Scale(Unit.ConvertToUnits(ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, ScanImage.ShapeDocument.Units, 1));
                            CanvasHelper.RotateHatchPatterns(hatch, actionToken, param.RotationAngle, rotationReferencePoint);
                        }
                    }
                }
                // Only the shapes that FilterAssociatedHatchAndPathText returns are moved, rotated
                // or scaled below.
                shapeList = CanvasUtil.FilterAssociatedHatchAndPathText(shapeList);

                foreach (IxtadorShape shape in shapeList)
                {
                    // The clone keeps the state before the change; it becomes the old value in the
                    // undo command.
                    IxtadorShape newShape = shape.Clone();

                    if (param.Action == ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Scale)
                    {
                        // Rectangles scale against the boundary rectangle when the parameters
                        // carry one. Every other shape scales around the converted reference point
                        // alone.
                        if (shape.ShapeType == IxtadorShapeType.Rectangle && param.BoundaryRectangle != null)
                        {
                            IxtadorRectangle boundaryRectangle = param.BoundaryRectangle;
                            shape.Scale(param.ScaleX, param.ScaleY, boundaryRectangle, new IxtadorPoint(param.ReferencePoint.X * conversionFactorX, param.ReferencePoint.Y * conversionFactorY));
                        }
                        else
                        {
                            shape.Scale(param.ScaleX, param.ScaleY, new IxtadorPoint(param.ReferencePoint.X * conversionFactorX, param.ReferencePoint.Y * conversionFactorY));
                        }
                    }
                    else if (param.Action == ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Rotate)
                    {
                        shape.Rotate(param.RotationAngle, new IxtadorPoint(param.ReferencePoint.X * conversionFactorX, param.ReferencePoint.Y * conversionFactorY));
                    }
                    else
                    {
                        shape.Move(param.XOffset * conversionFactorX, param.YOffset * conversionFactorY);
                    }

                    ICommand com = CanvasHelper.CreateShapePropertyChangeCommand(newShape, shape);
                    actionToken.AddCommand(com);

                    // After each shape's command, the document's shape associations add the
                    // commands for the whole filtered list under the document's target id.
                    int layerTargetId = Canvas.UndoRedoStack.RegisterTarget(Canvas.Document);
                    IList<ICommand> commandList = Canvas.Document.ShapeAssociations.ShapePropertyChanged(shapeList, layerTargetId);
                    actionToken.AddCommand(commandList);
                }
                layerProcessingOrder += 20;
            }

            Canvas.UndoRedoStack.ReturnToken(actionToken);
            m_scanImageCanvasUtilityClass.UpdateCanvas();
            Canvas.UpdateDrawing();
        }
        /// <summary>
        /// Undoes numberOfTimes steps at once, without the licence check or helper update that
        /// UndoLastAction does.
        /// </summary>
        private void UndoCommand(int numberOfTimes)
        {
            try
            {
                Canvas.UndoRedoStack.UndoMultiple(numberOfTimes);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, numberOfTimes);
                throw;
            }
        }

        /// <summary>
        /// Redoes numberOfTimes steps at once, without the licence check or helper update that
        /// RedoLastAction does.
        /// </summary>
        private void RedoCommand(int numberOfTimes)
        {
            try
            {
                Canvas.UndoRedoStack.RedoMultiple(numberOfTimes);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, numberOfTimes);
                throw;
            }
        }

        /// <summary>
        /// Maps four barcode types to display text, and any other type gives "UnKnown".
        /// RetrieveIntellisenseDataBlock uses the result for both text arguments of a dynamic
        /// barcode's variable.
        /// </summary>
        private static string GetBarcodeTypeText(IxtadorBarcode barcode)
        {
            if (barcode.BarcodeSettings.BarcodeType == Ixtador.Framework.Barcode.BarcodeType.PDF417)
            {
                return "PDF417";
            }
            else if (barcode.BarcodeSettings.BarcodeType == Ixtador.Framework.Barcode.BarcodeType.MaxiCode)
            {
                return "MaxiCode";
            }
            else if (barcode.BarcodeSettings.BarcodeType == Ixtador.Framework.Barcode.BarcodeType.DataMatrix)
            {
                return "DataMatrix";
            }
            else if (barcode.BarcodeSettings.BarcodeType == Ixtador.Framework.Barcode.BarcodeType.QRCode)
            {
                return "QR Code";
            }
            else
            {
                return "UnKnown";
            }
        }

        /// <summary>
        /// Undoes one step only when PopupLicense grants UndoRedo, then updates the helper so the
        /// canvas views follow the stack. ExecuteCommand calls it only when CanUndo holds.
        /// </summary>
        private void UndoLastAction()
        {
            try
            {
                if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
                {
                    Canvas.UndoRedoStack.Undo();
                    m_scanImageCanvasUtilityClass.UpdateCanvas();
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Mirror of UndoLastAction for one redo step, under the same licence check.
        /// </summary>
        private void RedoLastAction()
        {
            try
            {
                if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
                {
                    Canvas.UndoRedoStack.Redo();
                    m_scanImageCanvasUtilityClass.UpdateCanvas();
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Selects the shapes held directly in each layer's ShapeList, so shapes inside a group
        /// come along only as part of their group. The helper then receives the new selection as an
        /// observable collection.
        /// </summary>
        private void SelectAll()
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();

            foreach (IxtadorLayer layer in Canvas.Document.LayerList)
            {
                foreach (IxtadorShape currentShape in layer.ShapeList)
                {
                    shapeList.Add(currentShape);
                }
            }
            Canvas.SelectShapes(shapeList);
            m_scanImageCanvasUtilityClass.OnSelectedShapeChanged(new ObservableCollection<IxtadorShape>(shapeList));
        }
        /// <summary>
        /// RefreshCanvas, RefreshShapes and RefreshLayers all run the same helper update.
        /// </summary>
        public override void RefreshCanvas()
        {
            m_scanImageCanvasUtilityClass.UpdateCanvas();
        }

        public override void RefreshShapes()
        {
            m_scanImageCanvasUtilityClass.UpdateCanvas();
        }

        public override void RefreshLayers()
        {
            m_scanImageCanvasUtilityClass.UpdateCanvas();
        }

        /// <summary>
        /// Asks for confirmation unless SuppressDeleteMessageShowToUser is set, in which case
        /// deletion goes ahead directly. If marking process editors are tied to this image, the
        /// question names them; otherwise a plain question is shown. On confirmation the steps run
        /// in this order: remove associations, remove the image from the project list, leave the
        /// view, end canvas actions, clear the selection, mark the project dirty. Dispose comes
        /// last because the steps before it still use the canvas.
        /// </summary>
        public override void Delete()
        {
            DialogResult userSelection = DialogResult.None;
            List<MarkingProcessVM> associatedImageVMList = ScanProjectVM.GetAssociatedImageVMs(ScanImage).ToList();
            bool deleteConfirmed = SuppressDeleteMessageShowToUser;

            if (!SuppressDeleteMessageShowToUser)
            {
                if (associatedImageVMList.Count() > 0)
                {
                    StringBuilder associatedImageNames = new StringBuilder();
                    // The names are joined with commas and a final " and ": A, B, C becomes "A, B
                    // and C", two names become "A and B", and a single name stands alone.
                    for (int index = 0; index < associatedImageVMList.Count(); index++)
                    {
                        associatedImageNames.Append(associatedImageVMList[index].Name);
                        associatedImageNames.Append(index == associatedImageVMList.Count() - 2 ? " and " : index == associatedImageVMList.Count() - 1 ? string.Empty : ", ");
                    }
                    userSelection = MessageBoxUtil.ShowQuestion(MJJ.ScanImage_DeleteAssociatedImage, MessageBoxButtons.YesNo, Name, associatedImageNames);
                }
                else
                {
                    userSelection = MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DeleteImage, MessageBoxButtons.YesNo, Name);
                }
                deleteConfirmed = userSelection == DialogResult.Yes;
            }

            if (deleteConfirmed)
            {
                ScanProjectVM.RemoveImageAssociations(ScanImage);
                // The image must be in the project's list. If it is not, IndexOf returns -1 and
                // RemoveAt throws.
                int imageIndex = ScanProjectVM.ScanProject.ScanImageList.IndexOf(ScanImage);
                ScanProjectVM.ScanProject.ScanImageList.RemoveAt(imageIndex);
                RemoveFromView();
                Canvas.TerminateCurrentActions();
                CanvasHelper.ClearSelection();
                ScanProjectVM.ProjectEditorDirty = true;
                Dispose();
            }
        }

        /// <summary>
        /// The input box validates each entry through ValidateImageName. A confirmed name goes
        /// through the Name setter, which announces the change and rebuilds the shape tree, and the
        /// project is marked dirty.
        /// </summary>
        protected override void Rename()
        {
            InputBox inputBox = new InputBox { Title = MJJ.ScanMaster_EnterNewName };
            InputBoxStringDataItem nameItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, Name, new Func<string, string>(ValidateImageName));
            bool? dialogResult = WindowHelper.ShowDialog(inputBox);
            if (dialogResult.Value)
            {
                Name = nameItem.Value;
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        public override void TerminateCurrentActions()
        {
            Canvas.TerminateCurrentActions();
        }

        /// <summary>
        /// While the code view is shown, only Copy among the editing commands is enabled, and Cut,
        /// Paste, Delete, zoom and pan are disabled. Outside it, each canvas command needs its
        /// licence feature, checked through PopupLicense, and the edit commands also need the
        /// canvas Modify right. RefreshView, Find, GoTo and SelectAll are always enabled, and any
        /// command not listed is disabled.
        /// </summary>
        public override bool CanExecuteCommand(EditorCommandType commandType, object parameter)
        {
            switch (commandType)
            {
                case EditorCommandType.Undo:
                    return CanUndo;
                case EditorCommandType.Redo:
                    return CanRedo;
                case EditorCommandType.Cut:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Cut) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.Copy:
                    if (CodeViewSelected)
                    {
                        return true;
                    }
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Copy))
                    {
                        return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify);
                    }
                    return false;
                case EditorCommandType.Paste:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Paste) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.Delete:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Delete) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.ZoomAll:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomAll))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.ZoomToSelectedShape:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomToSelectedShape))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.ZoomIn:
                case EditorCommandType.ZoomOut:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.ZoomWindow:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomWindow))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.Pan:
                case EditorCommandType.ShowField:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan))
                    {
                        return !CodeViewSelected;
                    }
                    return false;
                case EditorCommandType.RefreshView:
                    return true;
                case EditorCommandType.Export:
                    if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ExportSvi))
                    {
                        return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.TwoDImage.Export);
                    }
                    return false;
                case EditorCommandType.Find:
                case EditorCommandType.GoTo:
                case EditorCommandType.SelectAll:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks the licence and rights again instead of relying on CanExecuteCommand. Copy, Cut,
        /// Delete, Export and Paste first call PropertiesSelect, which ends the current mouse
        /// action and keeps the selection, so they act on the shapes selected at that moment.
        /// Commands not listed are ignored.
        /// </summary>
        public override void ExecuteCommand(EditorCommandType commandType, object parameter)
        {
            switch (commandType)
            {
                case EditorCommandType.Copy:
                    // In the code view, Copy copies script text and never touches the canvas.
                    if (CodeViewSelected)
                    {
                        ScriptEditorControlVM.CopyText();
                    }
                    else if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Copy) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        PropertiesSelect();
                        Canvas.Copy();
                    }
                    break;
                case EditorCommandType.Cut:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Cut) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        PropertiesSelect();
                        Canvas.Cut();
                    }
                    break;
                case EditorCommandType.Delete:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Delete) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        PropertiesSelect();
                        Canvas.Delete();
                    }
                    break;
                case EditorCommandType.Export:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.ImportExport.ExportSvi) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.TwoDImage.Export))
                    {
                        PropertiesSelect();
                        ExportImage();
                    }
                    break;
                case EditorCommandType.Paste:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.Paste) &&
                        UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
                    {
                        PropertiesSelect();
                        Canvas.Paste();
                    }
                    break;
                case EditorCommandType.ShowField:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan))
                    {
                        // The field is shown with 0 and 0 as its offsets.
                        CanvasConfigurationUtility.ShowField(Canvas, 0f, 0f);
                    }
                    break;
                case EditorCommandType.Pan:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan))
                    {
                        Canvas.Pan();
                    }
                    break;
                case EditorCommandType.ZoomAll:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomAll))
                    {
                        Canvas.ZoomAll();
                    }
                    break;
                case EditorCommandType.ZoomIn:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut))
                    {
                        Canvas.ZoomIn();
                    }
                    break;
                case EditorCommandType.ZoomOut:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut))
                    {
                        Canvas.ZoomOut();
                    }
                    break;
                case EditorCommandType.ZoomWindow:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomWindow))
                    {
                        Canvas.ZoomWindow();
                    }
                    break;
                case EditorCommandType.ZoomToSelectedShape:
                    if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomToSelectedShape))
                    {
                        Canvas.FitViewToSelectedShapes();
                    }
                    break;
                case EditorCommandType.Undo:
                    if (CanUndo)
                    {
                        UndoLastAction();
                    }
                    break;
                case EditorCommandType.Redo:
                    if (CanRedo)
                    {
                        RedoLastAction();
                    }
                    break;
                case EditorCommandType.RefreshView:
                    // The ribbon reads the active tool again.
                    ScanProjectServices.TwoDScanProjectService.RefreshRibbon();
                    // The ribbon is refreshed for every user, but the canvas update needs the
                    // ChangeCanvasView right.
                    if (UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ChangeCanvasView))
                    {
                        CanvasHelper.UpdateCanvas();
                    }
                    break;
                case EditorCommandType.Find:
                    // Find and GoTo act only in the code view; on the canvas they do nothing.
                    if (CodeViewSelected)
                    {
                        ScriptEditorControlVM.StartFind();
                    }
                    break;
                case EditorCommandType.GoTo:
                    if (CodeViewSelected)
                    {
                        ScriptEditorControlVM.StartGoTo();
                    }
                    break;
                case EditorCommandType.SelectAll:
                    // Runs without any licence or rights check.
                    SelectAll();
                    break;
            }
        }

        /// <summary>
        /// Same helper update as the three refresh overrides.
        /// </summary>
        public override void UpdateCanvas()
        {
            m_scanImageCanvasUtilityClass.UpdateCanvas();
        }

        /// <summary>
        /// Update all the Variable Set in Intellisense from the unit's property
        /// </summary>
        /// <returns></returns>
        internal IntellisenseDataBlock RetrieveIntellisenseDataBlock()
        {
            // Builds one global script variable per dynamic barcode, image, text and path text
            // shape held directly in a layer. Each variable is named after the shape's
            // VariableName. The fourth argument differs by kind: 2 for barcodes, 6 for images and
            // 1 for both text kinds. Shapes inside groups are not visited. On failure, the
            // counters and the current layer and shape go to the exception handler.
            IntellisenseDataBlock scanScriptIntellisenseDataBlock = null;
            int layerCount = 0, shapeCount = 0;
            IxtadorLayer layer = null;
            IxtadorShape shape = null;

            try
            {
                scanScriptIntellisenseDataBlock = new IntellisenseDataBlock();
                for (layerCount = 0; layerCount < ScanImage.ShapeDocument.LayerList.Count; layerCount++)
                {
                    layer = ScanImage.ShapeDocument.LayerList[layerCount];
                    for (shapeCount = 0; shapeCount < layer.ShapeList.Count; shapeCount++)
                    {
                        shape = layer.ShapeList[shapeCount];
                        if (shape.ShapeType == IxtadorShapeType.Barcode)
                        {
                            IxtadorBarcode barcode = (IxtadorBarcode)shape;
                            BarcodeProperties shapeBarcodeProperty = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);

                            if (shapeBarcodeProperty.IsDynamic == true)
                            {
                                // Both text arguments take the barcode's type text, for example
                                // "QR Code".
                                ScanScriptVariable barcodeScanScriptVariable = new ScanScriptVariable(
                                    shapeBarcodeProperty.VariableName,
                                    Scope.Global,
                                    0,
                                    2,
                                    false,
                                    GetBarcodeTypeText(barcode),
                                    GetBarcodeTypeText(barcode));
                                scanScriptIntellisenseDataBlock.VariableSet.Add(barcodeScanScriptVariable);
                            }
                        }

                        if (shape.ShapeType == IxtadorShapeType.Image)
                        {
                            IxtadorImage image = shape as IxtadorImage;
                            ImageProperties shapeImageProperty = image.Extender.GetProperty<ImageProperties>(ImageProperties.ImagePropertiesPropertyName);
                            if (shapeImageProperty.IsDynamic == true)
                            {
                                ScanScriptVariable imageScanScriptVariable = new ScanScriptVariable(
                                    shapeImageProperty.VariableName,
                                    Scope.Global,
                                    0,
                                    6,
                                    false,
                                    "",
                                    "");
                                scanScriptIntellisenseDataBlock.VariableSet.Add(imageScanScriptVariable);
                            }
                        }
                        if (shape.ShapeType == IxtadorShapeType.Text)
                        {
                            IxtadorText textShape = (IxtadorText)shape;
                            // Text and path text shapes without an extender are skipped.
                            if (textShape.Extender != null)
                            {
                                TextProperties textProperty = textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                                if (textProperty.IsDynamic == true)
                                {
                                    ScanScriptVariable textScanScriptVariable = new ScanScriptVariable(
                                        textProperty.VariableName,
                                        Scope.Global,
                                        0,
                                        1,
                                        false,
                                        "abc",
                                        "abc");
                                    scanScriptIntellisenseDataBlock.VariableSet.Add(textScanScriptVariable);
                                }
                            }
                        }

                        if (shape.ShapeType == IxtadorShapeType.PathText)
                        {
                            IxtadorPathText pathTextShape = (IxtadorPathText)shape;
                            if (pathTextShape.Extender != null)
                            {
                                TextProperties pathTextProperty = pathTextShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                                if (pathTextProperty.IsDynamic == true)
                                {
                                    ScanScriptVariable textScanScriptVariable = new ScanScriptVariable(
                                        pathTextProperty.VariableName,
                                        Scope.Global,
                                        0,
                                        1,
                                        false,
                                        "abc",
                                        "abc");
                                    scanScriptIntellisenseDataBlock.VariableSet.Add(textScanScriptVariable);
                                }
                            }
                        }
                    }
                }

                return scanScriptIntellisenseDataBlock;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, scanScriptIntellisenseDataBlock, layerCount, shapeCount, layer, shape);
                throw;
            }
        }

        /// <summary>
        /// Builds the ScanScript of the image from the laser settings and shows it in the script editor.
        /// </summary>
        internal void UpdateScanScriptText()
        {
            // Does nothing when no project editor is attached. The generated text replaces the
            // editor's whole script.
            string scriptText = null;
            try
            {
                if (ScanProjectVM != null)
                {
                    scriptText = ImageScriptBuilder.GenerateScript(ScanProjectVM.LaserSettings, ScanImage);
                    ScriptEditorControlVM.Script = scriptText;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, scriptText);
                throw;
            }
        }

        /// <summary>
        /// Ends the canvas's current action and closes the helper's context menu. PropertiesSelect
        /// relies on this before it restores the selection.
        /// </summary>
        public void ClearMouseHandling()
        {
            try
            {
                Canvas.TerminateCurrentActions();
                m_scanImageCanvasUtilityClass.CloseContextMenu();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Both factors hold the size of one current document unit in the new unit, so if one old
        /// unit is ten new units both are 10 and the helper multiplies coordinates by them. The
        /// rescale runs only when the unit type actually changes. The laser rows are rebuilt and
        /// the image reselected in every case, and UnitType is stored last so its getter reports
        /// the new type.
        /// </summary>
        public void ChangeUnit(Unit newUnit)
        {
            float measurementScale = 1;
            float measurmentAlignScale = 1;
            Unit oldUnit = default(Unit);

            try
            {
                measurementScale = Unit.ConvertToUnits(Canvas.Document.Units, newUnit, 1);
                measurmentAlignScale = Unit.ConvertToUnits(Canvas.Document.Units, newUnit, 1);
                oldUnit = Canvas.Document.Units;

                if (oldUnit.UnitType != newUnit.UnitType)
                {
                    m_scanImageCanvasUtilityClass.ChangeUnits(measurementScale, measurmentAlignScale, newUnit);
                }

                m_laserPropertiesVM.RebuildRows();
                m_scanImageCanvasUtilityClass.SelectImage();
                UnitType = newUnit.UnitType;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, newUnit, measurementScale, measurmentAlignScale, oldUnit);
                throw;
            }
        }

        public void DisplayShapeProperties()
        {
            try
            {
                m_scanImageCanvasUtilityClass.ShowShapeEditDialog();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// The first complete call stops and disposes the calculator, detaches the canvas from its
        /// parent and clears CanvasControl. It then disposes the helper before the canvas it works
        /// on, and tells the script editor it is being removed. An exception midway leaves
        /// m_disposed false, so a later call runs the teardown again. GC.SuppressFinalize runs on
        /// every call that gets that far.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!m_disposed)
                {
                    if (m_cycleTimeViewInfo != null)
                    {
                        m_cycleTimeViewInfo.Stop();
                        m_cycleTimeViewInfo.Dispose();
                    }
                    m_canvasControl.Parent = null;
                    CanvasControl = null;

                    m_scanImageCanvasUtilityClass.Dispose();

                    m_canvasControl.Dispose();

                    ScriptEditorControlVM.OnRemoving();

                    m_disposed = true;

                }
                GC.SuppressFinalize(this);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// ImageVM.OnClosed calls this, so closing the editor disposes it.
        /// </summary>
        public override void OnRemoving()
        {
            try
            {
                Dispose();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Sets the pulse waveform to 0, together with the modulation frequency the laser settings
        /// give for that waveform. This is applied to the image's laser properties, to each layer
        /// with registered non-null laser properties and to each such shape held directly in a
        /// layer, all in one undo action. Old states come from a clone of the image's properties, a
        /// copy of each layer and a clone of each shape. The image command targets the image, and
        /// the layer and shape commands target the document.
        /// </summary>
        public void ApplyManualLaserProperties()
        {
            int pulseWaveform = 0;
            float modulationFrequency = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(pulseWaveform, ScanProjectVM.LaserSettings);
            ActionToken actionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, EMJ.ScanImage_ProjectLaserPropertyChange);
            LaserProperties oldLaserProperty = ScanImage.LaserProperties.Clone();

            ScanImage.LaserProperties.ModulationFrequency = modulationFrequency;
            ScanImage.LaserProperties.PulseWaveform = pulseWaveform;
            int scanImageTargetId = Canvas.UndoRedoStack.RegisterTarget(ScanImage);
            int layerTargetId = Canvas.UndoRedoStack.RegisterTarget(Canvas.Document);
            ScanImageLaserPropertyChangedCmd laserPropertyChangeCmd =
                new ScanImageLaserPropertyChangedCmd(
                scanImageTargetId,
                oldLaserProperty,
                ScanImage.LaserProperties);
            actionToken.AddCommand(laserPropertyChangeCmd);

            int layerProcessingOrder = 0;
            foreach (IxtadorLayer layer in ScanImage.ShapeDocument.LayerList)
            {
                // The layer order starts again at 0 for each layer. The shape order grows by 2 for
                // every shape, including shapes without laser properties, so the third shape of a
                // layer gets order 4.
                layerProcessingOrder = 0;
                if (layer != null)
                {
                    if ((layer.Extender == null) == false)
                    {
                        if (layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                        {
                            if ((layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null))
                            {
                                IxtadorLayer oldLayer = new IxtadorLayer();
                                oldLayer.Copy(layer);

                                layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName).ModulationFrequency = modulationFrequency;
                                layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName).PulseWaveform = pulseWaveform;

                                LayerPropertyChangeCmd layerPropertyChangeCmd = new LayerPropertyChangeCmd(layerTargetId, layer, oldLayer, layerProcessingOrder);
                                actionToken.AddCommand(layerPropertyChangeCmd);
                            }
                        }
                    }
                }

                int propertyProcessingOrder = 0;
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    if (shape.Extender != null)
                    {
                        if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                        {
                            if ((shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null))
                            {
                                IxtadorShape oldShape = shape.Clone();
                                shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName).ModulationFrequency = modulationFrequency;
                                shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName).PulseWaveform = pulseWaveform;
                                ShapePropertyChangeCmd shapePropertyChangeCmd = new ShapePropertyChangeCmd(layerTargetId, shape, oldShape, propertyProcessingOrder, layerProcessingOrder);
                                actionToken.AddCommand(shapePropertyChangeCmd);
                            }
                        }
                    }
                    propertyProcessingOrder += 2;
                }
                layerProcessingOrder += 20;
            }
            Canvas.UndoRedoStack.ReturnToken(actionToken);
        }
        /// <summary>
        /// Move, rotate and scale go through MoveRotateScaleCommand as one undoable action. Undo
        /// and redo act directly on the stack, without the licence check or helper update of
        /// UndoLastAction and RedoLastAction. Any other action is ignored.
        /// </summary>
        public void Canvas_CommandCreated(ScanMaster.Service.ImageExtensionParams param)
        {
            switch (param.Action)
            {
                case ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Move:
                case ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Rotate:
                case ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Scale:
                    MoveRotateScaleCommand(param);
                    break;
                case ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Undo:
                    Canvas.UndoRedoStack.Undo();
                    break;
                case ScanMaster.Service.ControllersAndCommands.ImageExtensionAction.Redo:
                    Canvas.UndoRedoStack.Redo();
                    break;
            }
        }

        /// <summary>
        /// The calculator receives the ids of the selected shapes and the project's variable poly
        /// delay setting.
        /// </summary>
        public void DisplayCycleTimeSimulation()
        {
            List<int> shapeSelection = new List<int>();
            foreach (IxtadorShape shape in Canvas.SelectedShapes)
            {
                shapeSelection.Add(shape.Id);
            }
            m_cycleTimeViewInfo.UpdateSelectedShapes(shapeSelection, ScanProjectVM.ScanProject.ProjectSettings.VariablePolyDelayEnabled);
        }

        /// <summary>
        /// The selection is copied before ClearMouseHandling and applied again afterwards, so the
        /// same shapes stay selected once the current action has ended.
        /// </summary>
        public void PropertiesSelect()
        {
            List<IxtadorShape> selectedShapeList = new List<IxtadorShape>(Canvas.SelectedShapes);
            ClearMouseHandling();
            Canvas.SelectShapes(selectedShapeList);
        }

        /// <summary>
        /// Reading Shape2DTreeVM builds the tree first if it does not exist yet.
        /// </summary>
        public void UpdateShapeTree()
        {
            Shape2DTreeVM.UpdateShapeTree();
        }

        /// <summary>
        /// Sends the current selection, copied into a new collection, through the helper's
        /// selection-changed path.
        /// </summary>
        public void RefreshShapeSelection()
        {
            List<IxtadorShape> selectedShapeList = new List<IxtadorShape>(Canvas.SelectedShapes);
            m_scanImageCanvasUtilityClass.OnSelectedShapeChanged(new ObservableCollection<IxtadorShape>(selectedShapeList));
        }

        /// <summary>
        /// ImageVM.OnActivated calls this each time the editor becomes active.
        /// </summary>
        public override void RefreshSettings()
        {
            m_scanImageCanvasUtilityClass.RefreshSettings();
        }

        #region Polygon Scanning Head Functionality
        /// <summary>
        /// When the project has polygon scanning settings with scanning enabled, every image shape
        /// found by enumerating the shape document gets full range pixel modulation and 1 bpp
        /// output. The laser step runs in every case, but it changes values only when
        /// laserSettingChanged is true. None of these changes go on the undo stack.
        /// </summary>
        public void ApplyPolygonScanningHeadBasedConfiguration(bool laserSettingChanged)
        {
            PolygonScanningHeadSettings polyScanningSettings =
                ScanProjectVM.ScanProject.ProjectSettings.PolygonScanningHeadSupportData;
            if (polyScanningSettings != null)
            {
                if (polyScanningSettings.PolygonScanningEnabled)
                {
                    foreach (IxtadorShape shape in ScanImage.ShapeDocument)
                    {
                        if (shape.ShapeType == IxtadorShapeType.Image)
                        {
                            IxtadorImage imageShape = (IxtadorImage)shape;
                            ImageProperties currentImageProperties =
                                shape.Extender.GetProperty<ImageProperties>(ImageProperties.ImagePropertiesPropertyName);
                            if (currentImageProperties != null)
                            {
                                currentImageProperties.PixelModulation = PixelModulation.FullRange;
                                currentImageProperties.OutputImageColorDepth = OutputImageColorDepthStyle.OneBpp;
                            }
                        }
                    }
                }
            }
            ApplyPolygonScanningHeadLaserConfiguration(laserSettingChanged);
        }

        /// <summary>
        /// Visits the image's laser properties, then each layer's and each layer shape's properties
        /// that are not null. For each, it compares the pulse waveform with ROK.A(3768) and asks
        /// RunLaserConfigurationUpdatePolygeonHeadForLayer for a replacement. A replacement's
        /// waveform and frequency are written back together. The laser panel reloads its values at
        /// the end.
        /// </summary>
        private void ApplyPolygonScanningHeadLaserConfiguration(bool laserSettingChanged)
        {
            if (laserSettingChanged)
            {
                bool changeSet = false;
                float updatedFrequency = 0;
                if (ScanImage.LaserProperties != null)
                {
                    Int32 pulseWaveform = ScanImage.LaserProperties.PulseWaveform;
                    changeSet = ScanImage.LaserProperties.PulseWaveform == ROK.A(3768);
                    if (RunLaserConfigurationUpdatePolygeonHeadForLayer(changeSet, ref pulseWaveform, ref updatedFrequency))
                    {
                        ScanImage.LaserProperties.PulseWaveform = pulseWaveform;
                        ScanImage.LaserProperties.ModulationFrequency = updatedFrequency;
                    }
                }
                foreach (IxtadorLayer ixtadorLayer in ScanImage.ShapeDocument.LayerList)
                {
                    LaserProperties layerLaserPropertyValue =
                        LaserPropertiesUtilityFunctions.GetLayerLaserProperties(ixtadorLayer);

                    if (layerLaserPropertyValue != null)
                    {
                        Int32 pulseWaveform = layerLaserPropertyValue.PulseWaveform;
                        changeSet = layerLaserPropertyValue.PulseWaveform == ROK.A(3768);
                        if (RunLaserConfigurationUpdatePolygeonHeadForLayer(changeSet, ref pulseWaveform, ref updatedFrequency))
                        {
                            layerLaserPropertyValue.PulseWaveform = pulseWaveform;
                            layerLaserPropertyValue.ModulationFrequency = updatedFrequency;
                        }
                    }

                    foreach (IxtadorShape ixtadorShape in ixtadorLayer.ShapeList)
                    {
                        LaserProperties shapeLaserPropertyValue =
                            LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape);

                        if (shapeLaserPropertyValue != null)
                        {
                            Int32 pulseWaveform = shapeLaserPropertyValue.PulseWaveform;
                            changeSet = shapeLaserPropertyValue.PulseWaveform == ROK.A(3768);
                            if (RunLaserConfigurationUpdatePolygeonHeadForLayer(changeSet, ref pulseWaveform, ref updatedFrequency))
                            {
                                shapeLaserPropertyValue.PulseWaveform = pulseWaveform;
                                shapeLaserPropertyValue.ModulationFrequency = updatedFrequency;
                            }
                        }
                    }
                }
                m_laserPropertiesVM.RefreshValues();
            }
        }
        /// <summary>
        /// Returns false and leaves both ref values unchanged when GetUpdatedPulseWaveform gives
        /// null. Otherwise it writes the new waveform and the frequency that the laser panel's
        /// settings give for it, and returns true.
        /// </summary>
        private bool RunLaserConfigurationUpdatePolygeonHeadForLayer(bool changeSetValue, ref Int32 pulseWaveform, ref float updatedFrequency)
        {
            Boolean valueUpdated = false;
            Int32? updatedPulseWaveform = LaserPropertyUtil.GetUpdatedPulseWaveform(changeSetValue, pulseWaveform, m_laserPropertiesVM.LaserSettings);

            if (updatedPulseWaveform.HasValue)
            {
                pulseWaveform = updatedPulseWaveform.Value;
                updatedFrequency = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(updatedPulseWaveform.Value, m_laserPropertiesVM.LaserSettings);
                valueUpdated = true;
            }
            return valueUpdated;
        }

        #endregion
        /// <summary>
        /// A duplicate id keeps its first value; the new one is dropped without error.
        /// </summary>
        public void AddShapeLaserVariableState(int id, string value)
        {
            try
            {
                if (!m_laserVariableStateDictionary.ContainsKey(id))
                {
                    m_laserVariableStateDictionary.Add(id, value);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, id, value);
                throw;
            }
        }

        /// <summary>
        /// An unknown id is ignored; nothing is added.
        /// </summary>
        public void UpdateShapeLaserVariableState(int id, string value)
        {
            try
            {
                if (m_laserVariableStateDictionary.ContainsKey(id))
                {
                    m_laserVariableStateDictionary[id] =value;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc, this, id, value);
                throw;
            }
            
        }
        #endregion

        #region ILaserVariableService Implementation
        /// <summary>
        /// A new object on every call, listing the three marking modes with their display names.
        /// </summary>
        public override LaserMarkExecutionModeCapable GetLaserMarkingExecutionModeTypeCapability()
        {
            return new LaserMarkExecutionModeCapable
            {
                Modes =
                {
                    { ScanningMode.ScanProject, MJJ.ScanningMode_ScanProject },
                    { ScanningMode.ScanActiveImage, MJJ.ScanningMode_ScanActiveImage },
                    { ScanningMode.ScanSelectedshapes, MJJ.ScanningMode_ScanSelectedshapes }
                }
            };
        }
        /// <summary>
        /// True unless a text shape on a layer whose Hidden flag is clear fails ValidateTextShape.
        /// It returns false at the first such shape. Non-text shapes always pass, and a null
        /// ScanImage or an image without shapes gives true.
        /// </summary>
        public override bool IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            bool isAllShapeDynamic = true;
            if (ScanImage != null)
            {
                foreach (IxtadorLayer layer in ScanImage.ShapeDocument.LayerList)
                {
                    if (((int)layer.LayerFlag & (int)IxtadorLayerFlags.Hidden) == 0)
                    {
                        foreach (IxtadorShape shape in layer.ShapeList)
                        {
                            isAllShapeDynamic &= shape.ShapeType != IxtadorShapeType.Text || VectorDocumentUtil.ValidateTextShape(shape);
                            if (!isAllShapeDynamic)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return isAllShapeDynamic;
        }
        /// <summary>
        /// Same text test over the canvas selection, whatever the shapes' layer visibility. A null
        /// or empty selection gives true.
        /// </summary>
        public override bool AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            bool isAllShapeDynamic = true;
            if (Canvas.SelectedShapes != null)
            {
                foreach (IxtadorShape shape in Canvas.SelectedShapes)
                {
                    isAllShapeDynamic &= shape.ShapeType != IxtadorShapeType.Text || VectorDocumentUtil.ValidateTextShape(shape);
                    if (!isAllShapeDynamic)
                    {
                        return false;
                    }
                }
            }
            return isAllShapeDynamic;
        }
        /// <summary>
        /// The marking area is the shape document's whole bounding box, in document units.
        /// </summary>
        public override IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            return ScanImage.ShapeDocument.DocumentBoundingBox;
        }

        /// <summary>
        /// Asks the document for its bounding box with IxtadorShapeFlags.None as the excluded
        /// flags.
        /// </summary>
        public override IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag)
        {
            return ScanImage.ShapeDocument.GetDocumentBoundingBoxWithoutShapeFlags(IxtadorShapeFlags.None);
        }

        /// <summary>
        /// Returns the union of the selected shapes' bounds, or null when nothing is selected. The
        /// first shape seeds the rectangle, and shapes whose Boundary returns false are skipped.
        /// For example, bounds (0,0)-(10,5) and (4,-2)-(12,3) give (0,-2)-(12,5).
        /// </summary>
        public override IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            if (Canvas.SelectedShapes.Count > 0)
            {
                IxtadorRectangle boundingRectangle = new IxtadorRectangle();
                Canvas.SelectedShapes[0].Boundary(boundingRectangle);

                foreach (IxtadorShape shape in Canvas.SelectedShapes)
                {
                    IxtadorRectangle tempBoundingRectangle = new IxtadorRectangle();
                    if (shape.Boundary(tempBoundingRectangle))
                    {
                        if (boundingRectangle.LowerLeftPoint.X > tempBoundingRectangle.LowerLeftPoint.X)
                        {
                            boundingRectangle.LowerLeftPoint.X = tempBoundingRectangle.LowerLeftPoint.X;
                        }

                        if (boundingRectangle.LowerLeftPoint.Y > tempBoundingRectangle.LowerLeftPoint.Y)
                        {
                            boundingRectangle.LowerLeftPoint.Y = tempBoundingRectangle.LowerLeftPoint.Y;
                        }

                        if (boundingRectangle.UpperRightPoint.X < tempBoundingRectangle.UpperRightPoint.X)
                        {
                            boundingRectangle.UpperRightPoint.X = tempBoundingRectangle.UpperRightPoint.X;
                        }

                        if (boundingRectangle.UpperRightPoint.Y < tempBoundingRectangle.UpperRightPoint.Y)
                        {
                            boundingRectangle.UpperRightPoint.Y = tempBoundingRectangle.UpperRightPoint.Y;
                        }
                    }
                }

                return boundingRectangle;
            }
            else
            {
                return null;
            }
        }

        public override IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlags)
        {
            
            if (Canvas.SelectedShapes.Count > 0)
            {
                IxtadorRectangle boundingRectangle = new IxtadorRectangle();
                Canvas.SelectedShapes[0].Boundary(boundingRectangle);

                foreach (IxtadorShape shape in Canvas.SelectedShapes)
                {
                    // A shape is skipped when it shares any bit with shapeFlags. With flags 0b0101
                    // and a filter of 0b0100 the shape is left out; with 0b0001 it is kept.
                    if (((int)shape.ShapeFlag & (int)shapeFlags) == 0)
                    {
                        IxtadorRectangle tempBoundingRectangle = new IxtadorRectangle();
                        if (shape.Boundary(tempBoundingRectangle))
                        {
                            if (boundingRectangle.LowerLeftPoint.X > tempBoundingRectangle.LowerLeftPoint.X)
                            {
                                boundingRectangle.LowerLeftPoint.X = tempBoundingRectangle.LowerLeftPoint.X;
                            }

                            if (boundingRectangle.LowerLeftPoint.Y > tempBoundingRectangle.LowerLeftPoint.Y)
                            {
                                boundingRectangle.LowerLeftPoint.Y = tempBoundingRectangle.LowerLeftPoint.Y;
                            }

                            if (boundingRectangle.UpperRightPoint.X < tempBoundingRectangle.UpperRightPoint.X)
                            {
                                boundingRectangle.UpperRightPoint.X = tempBoundingRectangle.UpperRightPoint.X;
                            }

                            if (boundingRectangle.UpperRightPoint.Y < tempBoundingRectangle.UpperRightPoint.Y)
                            {
                                boundingRectangle.UpperRightPoint.Y = tempBoundingRectangle.UpperRightPoint.Y;
                            }
                        }
                    }
                }

                return boundingRectangle;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Both unit queries answer with the canvas document's units.
        /// </summary>
        public override Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            return Canvas.Document.Units;
        }

        public override Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            return Canvas.Document.Units;
        }

        /// <summary>
        /// Adds a vector image named after the document, using the canvas document's distance unit
        /// and the project's poly delay and sky writing settings. VectorDocumentUtil fills it from
        /// the whole image, and an empty script chunk named ScriptName follows. When
        /// ScanImageAttributes equals NotMarkable, only an information message is shown and scanDoc
        /// stays unchanged.
        /// </summary>
        public override void WriteMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            ScanImage scanImage = ScanImage;

            if (scanImage.ScanImageAttributes != ScanImageAttributes.NotMarkable)
            {
                Unit unit = Canvas.Document.Units;
                DistanceUnit distanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(unit.UnitType);
                VectorImage vectorImage = scanDoc.CreateVectorImage(scanImage.DocumentName, distanceUnit);
                vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                VectorDocumentUtil.UpdateScanImageVectorDocument(boundaryInfoType, currentLaserMarkingModeTypeSelection.ScanProject, scanImage, vectorImage, false);
                scanDoc.Scripts.Add(new ScanningScriptChunk(ScanMasterDesignerMessage.ScriptName, string.Empty));
            }
            else
            {
                DialogResult result = MessageBoxUtil.ShowInfo(MJJ.ScanImage_ActiveImageNotMarkable,MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Same as WriteMarkScripting but filled only from the selected shapes, with no markable
        /// check.
        /// </summary>
        public override void WriteMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            Unit unit = Canvas.Document.Units;
            DistanceUnit distanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(unit.UnitType);
            VectorImage vectorImage = scanDoc.CreateVectorImage(ScanImage.DocumentName, distanceUnit);
            vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            VectorDocumentUtil.UpdateScanImageVectorDocument(
                boundaryInfoType,
                currentLaserMarkingModeTypeSelection.ScanProject,
                ScanImage,
                Canvas.SelectedShapes,
                vectorImage,
                false);
            scanDoc.Scripts.Add(new ScanningScriptChunk(ScanMasterDesignerMessage.ScriptName, string.Empty));
        }

        /// <summary>
        /// Adds an alignment image in the project's default unit. It is an outline rectangle around
        /// the image's bounding box joined with the fixed square (0,0)-(50,50), using the polygon
        /// head mark speed and the dry run repeat count. For example, a box of (10,20)-(80,30)
        /// after conversion gives a rectangle at (0,0) of 80 by 50. The constants are passed as the
        /// dot size and the outline thickness.
        /// </summary>
        public override void WriteArrowMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            const float dotSize = 10;
            const float outlineThickness = 4;

            float minX = 0;
            float minY = 0;
            float maxX = 50;
            float maxY = 50;
            Unit calibrationUnit = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit;
            DistanceUnit vectorImageDistanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(calibrationUnit.UnitType);
            ScanImage selectedScanImage = ScanImage;
            // Find boundrectangle of the images
            IxtadorRectangle imageRect = selectedScanImage.ShapeDocument.DocumentBoundingBox;
            if (imageRect != null)
            {
                // The bounding box is converted from document units into the default unit before
                // the join, so the fixed square is in default units.
                VectorDocumentUtil.ScaleIxtadorRectangle(imageRect, selectedScanImage.ShapeDocument.Units, currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit);
                minX = Math.Min(minX, imageRect.LowerLeftPoint.X);
                minY = Math.Min(minY, imageRect.LowerLeftPoint.Y);
                maxX = Math.Max(maxX, imageRect.UpperRightPoint.X);
                maxY = Math.Max(maxY, imageRect.UpperRightPoint.Y);
            }

            // Create arrow alignment image
            VectorImage vectorImage = scanDoc.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, vectorImageDistanceUnit);
            vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            vectorImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference, currentLaserMarkingModeTypeSelection.ScanProject));
            vectorImage.SetRepeatCount(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);

            if (minX == maxX && minY == maxY)
            {
                vectorImage.AddDot(minX, minY, dotSize, 0);
            }
            else
            {
                vectorImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, dotSize, outlineThickness);
            }
        }

        /// <summary>
        /// Same as the other WriteArrowMarkScripting overload, except that shapes carrying
        /// shapeFlag are left out of the bounding box.
        /// </summary>
        public override void WriteArrowMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag)
        {
            const float dotSize = 10;
            const float outlineThickness = 4;

            float minX = 0;
            float minY = 0;
            float maxX = 50;
            float maxY = 50;
            Unit calibrationUnit = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit;
            DistanceUnit vectorImageDistanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(calibrationUnit.UnitType);
            ScanImage selectedScanImage = ScanImage;
            // Find boundrectangle of the images
            IxtadorRectangle imageRect = selectedScanImage.ShapeDocument.GetDocumentBoundingBoxWithoutShapeFlags(shapeFlag);
            if (imageRect != null)
            {
                VectorDocumentUtil.ScaleIxtadorRectangle(imageRect, selectedScanImage.ShapeDocument.Units, currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit);
                minX = Math.Min(minX, imageRect.LowerLeftPoint.X);
                minY = Math.Min(minY, imageRect.LowerLeftPoint.Y);
                maxX = Math.Max(maxX, imageRect.UpperRightPoint.X);
                maxY = Math.Max(maxY, imageRect.UpperRightPoint.Y);
            }

            // Create arrow alignment image
            VectorImage vectorImage = scanDoc.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, vectorImageDistanceUnit);
            vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            vectorImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference, currentLaserMarkingModeTypeSelection.ScanProject));
            vectorImage.SetRepeatCount(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);

            if (minX == maxX && minY == maxY)
            {
                vectorImage.AddDot(minX, minY, dotSize, 0);
            }
            else
            {
                vectorImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, dotSize, outlineThickness);
            }
        }

        /// <summary>
        /// Joins the selected shapes' bounds, in document units, with the square (0,0)-(50,50),
        /// then multiplies the result by the factor from document units to the default unit. The
        /// square is therefore scaled as well: with a factor of 0.1 the rectangle covers at least
        /// (0,0)-(5,5).
        /// </summary>
        public override void WriteArrowMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection)
        {
            const float dotSize = 10;
            const float outlineThickness = 4;

            float minX = 0;
            float minY = 0;
            float maxX = 50;
            float maxY = 50;
            Unit calibrationUnit = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit;
            DistanceUnit vectorImageDistanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(calibrationUnit.UnitType);

            // Find boundrectangle of the selected shapes
            foreach (IxtadorShape shape in Canvas.SelectedShapes)
            {
                IxtadorRectangle imageRect = new IxtadorRectangle();
                if (shape.Boundary(imageRect))
                {
                    minX = Math.Min(minX, imageRect.LowerLeftPoint.X);
                    minY = Math.Min(minY, imageRect.LowerLeftPoint.Y);
                    maxX = Math.Max(maxX, imageRect.UpperRightPoint.X);
                    maxY = Math.Max(maxY, imageRect.UpperRightPoint.Y);
                }
            }

            // Create arrow alignment image
            VectorImage vectorImage = scanDoc.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, vectorImageDistanceUnit);
            vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            vectorImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference, currentLaserMarkingModeTypeSelection.ScanProject));
            vectorImage.SetRepeatCount(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);

            float conversionFactor = Unit.ConvertToUnits(ScanImage.ShapeDocument.Units, currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit, 1);
            minX *= conversionFactor;
            maxX *= conversionFactor;
            minY *= conversionFactor;
            maxY *= conversionFactor;

            if (minX == maxX && minY == maxY)
            {
                vectorImage.AddDot(minX, minY, dotSize, 0);
            }
            else
            {
                vectorImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, dotSize, outlineThickness);
            }
        }

        /// <summary>
        /// Same as the selection overload above, except that selected shapes sharing any bit with
        /// shapeFlag are left out.
        /// </summary>
        public override void WriteArrowMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag)
        {
            const float dotSize = 10;
            const float outlineThickness = 4;

            float minX = 0;
            float minY = 0;
            float maxX = 50;
            float maxY = 50;
            Unit calibrationUnit = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit;
            DistanceUnit vectorImageDistanceUnit = ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(calibrationUnit.UnitType);

            // Find boundrectangle of the selected shapes
            foreach (IxtadorShape shape in Canvas.SelectedShapes)
            {
                if (((int)shape.ShapeFlag & (int)shapeFlag) == 0)
                {
                    IxtadorRectangle imageRect = new IxtadorRectangle();
                    if (shape.Boundary(imageRect))
                    {
                        minX = Math.Min(minX, imageRect.LowerLeftPoint.X);
                        minY = Math.Min(minY, imageRect.LowerLeftPoint.Y);
                        maxX = Math.Max(maxX, imageRect.UpperRightPoint.X);
                        maxY = Math.Max(maxY, imageRect.UpperRightPoint.Y);
                    }
                }
            }

            // Create arrow alignment image
            VectorImage vectorImage = scanDoc.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, vectorImageDistanceUnit);
            vectorImage.VariablePolyDelayEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            vectorImage.SkyWritingEnabled = currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            vectorImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference, currentLaserMarkingModeTypeSelection.ScanProject));
            vectorImage.SetRepeatCount(currentLaserMarkingModeTypeSelection.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);

            float conversionFactor = Unit.ConvertToUnits(ScanImage.ShapeDocument.Units, currentLaserMarkingModeTypeSelection.ScanProject.ProjectSettings.DefaultUnit, 1);
            minX *= conversionFactor;
            maxX *= conversionFactor;
            minY *= conversionFactor;
            maxY *= conversionFactor;

            if (minX == maxX && minY == maxY)
            {
                vectorImage.AddDot(minX, minY, dotSize, 0);
            }
            else
            {
                vectorImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, dotSize, outlineThickness);
            }
        }

        /// <summary>
        /// Returns the project's live dictionary of laser variables.
        /// </summary>
        public Dictionary<string, LaserVariable> LaserVariables
        {
            get { return ScanProjectServices.ScanProject.LaserVariables; }
        }
        /// <summary>
        /// Size of one project default unit in document units, the same factor
        /// MoveRotateScaleCommand applies to its parameters.
        /// </summary>
        public float GetDistanceScaleFactor()
        {
            return Unit.ConvertToUnits(ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, ScanImage.ShapeDocument.Units, 1);
        }
        #endregion

        /// <summary>
        /// Returns the validator's message. When the name passes the entity rules but another image
        /// already uses it, the duplicate-name message replaces it. Names are compared through
        /// IsEqual with true, and the image's own current name never counts as a duplicate.
        /// </summary>
        private string ValidateImageName(string imageName)
        {
            string errorMessage;
            if (UserTextInputValidator.IsValidShapeOrLayerEntityName(imageName, MJJ.Entity_Image, out errorMessage))
            {
                if (ScanProjectVM.ScanProject.ScanImageList.Any(image =>
                    image.DocumentName.IsEqual(imageName, true) && !ScanImage.DocumentName.IsEqual(imageName, true)))
                {
                    errorMessage = MJJ.ErrorMsg_ScanProjectExplorer_ImageNameDuplicated;
                }
            }
            return errorMessage;
        }
    }
}

// The image editors' base, and the marking modes an image offers.
namespace ScanMaster.ViewModel
{
    /// <summary>
    /// Base of the project's image editors (the 2D scan image): it passes the editor's hooks (EditorVMBase)
    /// on to the image's own members, and declares what marking asks of an image (its modes, areas,
    /// bounds, units and the marking script it writes into a scan document).
    /// </summary>
    internal abstract class ImageVM : EditorVMBase, IMarkableEditor
    {
        /// <summary>
        /// Hands the project editor to EditorVMBase; ImageVM keeps no state of its own.
        /// </summary>
        protected ImageVM(TwoDScanProjectEditorVM scanProjectVM)
            : base(scanProjectVM)
        {
        }

        /// <summary>
        /// ScanImageVM implements each abstract member; the overrides further down route the
        /// EditorVMBase hooks to them.
        /// </summary>
        public abstract bool CanUndo { get; }

        public abstract bool CanRedo { get; }

        public abstract bool CanExecuteDelete { get; }


        public abstract void RefreshCanvas();

        public abstract void RefreshShapes();

        public abstract void RefreshLayers();

        public abstract void Delete();

        protected abstract void Rename();

        public abstract void TerminateCurrentActions();

        public abstract bool CanExecuteCommand(EditorCommandType commandType, object parameter);

        public abstract void ExecuteCommand(EditorCommandType commandType, object parameter);

        public abstract void UpdateCanvas();

        public abstract void OnRemoving();

        public abstract void RefreshSettings();

        public abstract LaserMarkExecutionModeCapable GetLaserMarkingExecutionModeTypeCapability();

        public abstract bool IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract bool AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag);

        public abstract IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlags);

        public abstract Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract void WriteMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract void WriteMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract void WriteArrowMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract void WriteArrowMarkScripting(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag);

        public abstract void WriteArrowMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection);

        public abstract void WriteArrowMarkScriptingForSelectedShapes(ScanDocument scanDoc, ITwoDScanProjectService boundaryInfoType, IScanProjectContext currentLaserMarkingModeTypeSelection, IxtadorShapeFlags shapeFlag);

        /// <summary>
        /// The editor became the active one: it reads the settings that may have changed meanwhile.
        /// </summary>
        public override void OnActivated()
        {
            RefreshSettings();
        }

        /// <summary>
        /// Deleting the editor runs the image's Delete, including its confirmation dialog.
        /// </summary>
        public override void DeleteEditor()
        {
            Delete();
        }

        protected override void RenameEditor()
        {
            Rename();
        }

        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            return CanExecuteCommand(command, parameter);
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            ExecuteCommand(command, parameter);
        }

        /// <summary>
        /// Closing the editor runs OnRemoving, which for ScanImageVM disposes it.
        /// </summary>
        public override void OnClosed()
        {
            OnRemoving();
        }

        /// <summary>
        /// The zoom typed on the ribbon goes to the image's canvas.
        /// </summary>
        public override void ApplyZoom(string zoomText)
        {
            ((ScanImageVM)this).CanvasHelper.ZoomTo(zoomText);
        }

        /// <summary>
        /// The deleted image's editor leaves the project's editors, so no view shows it any longer.
        /// </summary>
        protected void RemoveFromView()
        {
            // The cast requires this instance to be a ScanImageVM. The project's editor collection
            // holds that type, so the editor drops out of every view bound to the collection.
            ScanProjectVM.ScanImageVMCollection.Remove((ScanImageVM)this);
        }

        // The scan document builder (ScanDocumentBuilder) marks the active image in batch mode (the whole image)
        // and job mode (its selected shapes) through IMarkableEditor.
        bool IMarkableEditor.IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService scanMode, IScanProjectContext services) => IsLaserMarkingExecutionModeTypeEnabled(scanMode, services);

        /// <summary>
        /// Like the member before it, each explicit IMarkableEditor member passes its arguments
        /// unchanged to the matching abstract overload.
        /// </summary>
        bool IMarkableEditor.AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService scanMode, IScanProjectContext services) => AreShapesSelectedForLaserMarkingExecutionType(scanMode, services);

        IxtadorRectangle IMarkableEditor.RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services) => RetrieveMarkingArea(scanMode, services);

        IxtadorRectangle IMarkableEditor.RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags) => RetrieveMarkingArea(scanMode, services, flags);

        IxtadorRectangle IMarkableEditor.RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services) => RetrieveLaserMarkingBoundingBox(scanMode, services);

        IxtadorRectangle IMarkableEditor.RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags) => RetrieveLaserMarkingBoundingBox(scanMode, services, flags);

        Unit IMarkableEditor.RetrieveShapeDocumentUnit(ITwoDScanProjectService scanMode, IScanProjectContext services) => RetrieveShapeDocumentUnit(scanMode, services);

        Unit IMarkableEditor.RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService scanMode, IScanProjectContext services) => RetrieveLaserMarkingBoundingBoxUnit(scanMode, services);

        void IMarkableEditor.WriteMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services) => WriteMarkScripting(document, scanMode, services);

        void IMarkableEditor.WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services) => WriteArrowMarkScripting(document, scanMode, services);

        void IMarkableEditor.WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags) => WriteArrowMarkScripting(document, scanMode, services, flags);

        void IMarkableEditor.WriteMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services) => WriteMarkScriptingForSelectedShapes(document, scanMode, services);

        void IMarkableEditor.WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services) => WriteArrowMarkScriptingForSelectedShapes(document, scanMode, services);

        void IMarkableEditor.WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags) => WriteArrowMarkScriptingForSelectedShapes(document, scanMode, services, flags);
    }

    /// <summary>
    /// An editor that stands for a scan image.
    /// </summary>
    internal interface IScanImageVM
    {
        /// <summary>
        /// Gives callers the concrete view model; ScanImageVM returns itself.
        /// </summary>
        ScanImageVM ScanImageVM { get; }
    }

    /// <summary>
    /// The marking modes an image offers, with the names shown for them.
    /// </summary>
    internal class LaserMarkExecutionModeCapable
    {
        /// <summary>
        /// Starts empty and cannot be reassigned; a collection initializer fills it, as
        /// GetLaserMarkingExecutionModeTypeCapability does.
        /// </summary>
        public System.Collections.Generic.Dictionary<ScanningMode, string> Modes { get; } = new System.Collections.Generic.Dictionary<ScanningMode, string>();
    }

    /// <summary>
    /// What a marking run marks.
    /// </summary>
    internal enum ScanningMode
    {
        /// <summary>
        /// GetLaserMarkingExecutionModeTypeCapability lists these three values in this order.
        /// </summary>
        ScanProject,
        ScanActiveImage,
        ScanSelectedshapes
    }
}
