/*
 * Drives a view that shows a project's scan images together on one hosted Ixtador canvas, and
 * turns either all images or the current selection into scan vector data. The constructor builds
 * the canvas and an UndoRedoHelper over it. CanUndo and CanRedo are read from the canvas stack,
 * while the history lists and shape bookkeeping go through the helper, so undo, redo and clearing
 * touch both in a fixed order. Commands arrive through IsSupportedOperation and RunOperation,
 * which check the license before acting on the canvas. The Validate, Compute and Create overrides
 * read the project service passed in and write into the given ScanDocument. Nearly all members
 * hand failures to DesignerExceptionPolicy along with their locals and then rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ScanMaster.Data;
using ScanMaster.Data.Image2D;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.License;

namespace ScanMaster.View
{
    /// <summary>
    /// The attribute ties this view model to CompositeImageView. The class owns a Windows Forms
    /// canvas, which it releases in Dispose and Unload; after that, members that dereference Canvas
    /// throw.
    /// </summary>
    [DataTemplateView(typeof(CompositeImageView))]
    internal sealed class CompositeImageViewModel : ViewModelBase, IImageView, I2DUndoRedo, IDisposable
    {
        #region Fields



        /// <summary>
        /// Created in Initializing and set back to null by Dispose; the Canvas property returns
        /// this field, so every canvas call below depends on it being set.
        /// </summary>
        private Canvas _canvas = null;

      

        /// <summary>
        /// The same service is also handed to the base constructor; the helper and the attribute
        /// requests below both go through it.
        /// </summary>
        private ProjectService _projectService;

        /// <summary>
        /// Built in Initializing over the same canvas as _canvas; it supplies the history lists,
        /// the target document id and the refresh calls used by UIUpdated and TickUpdate.
        /// </summary>
        private UndoRedoHelper _compositeImageHelper;


        /// <summary>
        /// Makes Dispose(bool) act only on its first call, so the canvas is disposed at most once.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Supplied by the constructor and exposed unchanged through ScanImageVMCollection.
        /// </summary>
        private SyncedCollection<ScanImage, ScanImageVM> _scanImageVMCollection;

        #endregion

        #region Constructor   
       
        /// <summary>
        /// The service must be stored before Initializing runs, because Initializing passes
        /// _projectService to the UndoRedoHelper; with the two lines swapped the helper would
        /// receive null.
        /// </summary>
        public CompositeImageViewModel(ProjectService projectService, SyncedCollection<ScanImage, ScanImageVM> imageCollection) : base(projectService)
        {
            _projectService = projectService;
            ScanImageVMCollection = imageCollection;
            Initializing();


        }

        


        #endregion

        #region Properties

        /// <summary>
        /// Returns the helper created in Initializing, the same object behind the history
        /// properties and the refresh methods.
        /// </summary>
        public UndoRedoHelper CompositeImageHelper
        {
            get
            {
                try
                {
                    return _compositeImageHelper;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// The getter returns the localized label for this view; the setter always throws
        /// NotSupportedException, which its own catch logs and rethrows, so the name cannot be
        /// changed from outside.
        /// </summary>
        public override string Name
        {
            get
            {
                try
                {
                    return Multilingual.Localization.Name_CompositeImage;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    throw new NotSupportedException();

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this, value);
                    throw;

                }
            }
        }

        public override EditorType EditorType
        {
            get
            {
                try
                {
                    return EditorType.CompositeImageView;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter is private, so the collection can only be replaced inside this class; the
        /// constructor is the one place that sets it.
        /// </summary>
        public SyncedCollection<ScanImage, ScanImageVM> ScanImageVMCollection
        {
            get
            {
                try
                {
                    return _scanImageVMCollection;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _scanImageVMCollection = value;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this, value);
                    throw;

                }
            }
        }


        /// <summary>
        /// Reads the canvas stack, not the helper; RunOperation and IsSupportedOperation both rely
        /// on this value before undoing.
        /// </summary>
        public override bool CanUndo
        {
            get
            {
                try
                {
                    return Canvas.UndoRedoStack.CanUndo;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Like CanUndo, this reads the canvas stack and guards Redo inside RunOperation.
        /// </summary>
        public override bool CanRedo
        {
            get
            {
                try
                {
                    return Canvas.UndoRedoStack.CanRedo;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The history lists come from the helper, whereas CanUndo and CanRedo come from the canvas
        /// stack, so the two views of undo state have different sources.
        /// </summary>
        public override UndoRedoHistoryVM UndoHistoryData
        {
            get
            {
                try
                {
                    return _compositeImageHelper.UndoHistoryData;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get
            {
                try
                {
                    return _compositeImageHelper.RedoHistoryData;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the field directly; it is null after Dispose or Unload, and callers that
        /// dereference it then fail.
        /// </summary>
        public override ICanvas Canvas
        {
            get
            {
                try
                {
                    return _canvas;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// This view has no code view: the getter returns false and the setter discards whatever
        /// value it receives.
        /// </summary>
        public override bool CodeViewSelected
        {
            get
            {
                try
                {
                    return false;

                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this, value);
                    throw;

                }
            }
        }
        #endregion
        #endregion
        #region Methods

        #region Private Methods

        /// <summary>
        /// Builds a fresh canvas holding an empty ShapeDocument, wraps it in the helper, attaches
        /// it to the WPF main window and then sets the selection method. The helper needs the
        /// canvas, so the canvas comes first.
        /// </summary>
        private void Initializing()
        {
            Window window = null;
            try
            {
                _canvas = new Ixtador.Forms.Canvas();
                // Fill docking makes the canvas take the whole area of its host.
                _canvas.Dock = System.Windows.Forms.DockStyle.Fill;
                _canvas.Document = new ShapeDocument();
                _compositeImageHelper = new UndoRedoHelper(_projectService, this, _canvas);
                // Application.Current must be set; if it is null this line throws and the
                // exception is logged with window still null.
                window = Application.Current.MainWindow;
                CanvasConfigurationUtility.SetCanvasParentForm(Canvas, window);
                // Set only after the parent window is attached, as the last step of setup.
                Canvas.Environment.SelectionMethod = CanvasSelectionMethods.Default;

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, window);
                throw;

            }
        }

      
        /// <summary>
        /// Callers must check CanUndo first, as RunOperation does; this method does not check it
        /// itself.
        /// </summary>
        private void Undo()
        {
            try
            {
                Canvas.UndoRedoStack.Undo(); //Undo is an undo operation
                // The helper is updated after the canvas stack has stepped back, never before, so
                // it sees the post-undo state.
                _compositeImageHelper.ClearRedoStackExceptRemoveShapeList();
                    
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Same order as Undo: the canvas stack first, then the helper; RunOperation checks CanRedo
        /// before calling it.
        /// </summary>
        private void Redo()
        {
            try
            {
                Canvas.UndoRedoStack.Redo(); //Redo is an redo operation
                _compositeImageHelper.ClearRedoStackExceptRemoveShapeList();
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }
      

        /// <summary>
        /// Collects every shape of every layer in the canvas document into one list and selects
        /// them with a single SelectShapes call. It walks the canvas document, not the project's
        /// scan images.
        /// </summary>
        private void SelectAllShapes()
        {
            List<IxtadorShape> selectedShapeList = null;
            IEnumerator<IxtadorLayer> layerEnumerator = null;
            IEnumerator<IxtadorShape> shapeEnumerator = null;
            IxtadorShape shape = null;
            try
            {
                selectedShapeList = new List<IxtadorShape>();
                layerEnumerator = Canvas.Document.LayerList.GetEnumerator();
                while (layerEnumerator.MoveNext())
                {
                    shapeEnumerator = layerEnumerator.Current.ShapeList.GetEnumerator();
                    while (shapeEnumerator.MoveNext())
                    {
                        shape = shapeEnumerator.Current;
                        selectedShapeList.Add(shape);
                    }

                }

                // With no layers or no shapes the list is empty and SelectShapes still receives
                // it.
                Canvas.SelectShapes(selectedShapeList);
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, selectedShapeList, layerEnumerator, shapeEnumerator, shape);
                throw;
            }
        }

        /// <summary>
        /// Passes the request straight to the project service; this view model does not change the
        /// canvas itself.
        /// </summary>
        public void ApplyShapeAttribute(ShapeAttributeVM shapeAttributeVM)
        {
            try 
            {
                _projectService.ApplyShapeAttribute(shapeAttributeVM);
         
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, shapeAttributeVM);
                throw;
            }
        }

        /// <summary>
        /// Wraps the value in a ScaleImage attribute request and sends it down the same
        /// project-service path as ApplyShapeAttribute; for example imageTime 3 is sent as
        /// ImageIndex 3.
        /// </summary>
        public void ChangeImageTime(int imageTime)
        {
            ShapeAttributeVM shapeAttributeVM = null;
            try
            {
                    shapeAttributeVM = new ShapeAttributeVM();
                    shapeAttributeVM.Action = ShapeAttributeAction.ScaleImage;
                    shapeAttributeVM.ImageIndex = imageTime;

                  _projectService.ApplyShapeAttribute(shapeAttributeVM);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, imageTime, shapeAttributeVM);
                throw;
            }

        }




        /// <summary>
        /// Same as ChangeImageTime except that the request carries OffsetImage instead of
        /// ScaleImage.
        /// </summary>
        public void OffsetImage(int imageTime)
        {
            ShapeAttributeVM shapeAttributeVM = null;
            try
            {
                shapeAttributeVM = new ShapeAttributeVM();
                shapeAttributeVM.Action = ShapeAttributeAction.OffsetImage;
                shapeAttributeVM.ImageIndex = imageTime;
                _projectService.ApplyShapeAttribute(shapeAttributeVM);


            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, imageTime, shapeAttributeVM);
                throw;
            }
        }

        /// <summary>
        /// Read from the helper on each access; this class only reads it and never sets it.
        /// </summary>
        public int UndoRedoTargetDocumentId
        {
            get
            {
                try
                {
                    return _compositeImageHelper.UndoRedoTargetDocumentId;
                }
                catch (System.Exception ex)
                {
                    DesignerExceptionPolicy.Handle(ex, this);
                    throw;
                }
            }
        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// Builds a new map on each call that pairs Mode1, Mode2 and Mode3 with their localized
        /// texts; no other modes are added.
        /// </summary>
        public override ScanningModeInfo GetScanStatusList()
        {
            try
            {
                return new ScanningModeInfo
                    {
                        MapAllModeToText =
                            {
                                {ScanningModeInfo.Mode.Mode1, Multilingual.Localization.ScanningMode_Project},
                                {
                                    ScanningModeInfo.Mode.Mode2,
                                    Multilingual.Localization.ScanningMode_ScanCompositeImage
                                },
                                {
                                    ScanningModeInfo.Mode.Mode3,
                                    Multilingual.Localization.ScanningMode_ScanSelectedImage
                                }
                            }
                    };
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Checks every shape in every layer of every scan image and stops at the first shape
        /// UnitUtility rejects. Null images and layers flagged NoValidation are skipped, so an
        /// empty list, or one holding only skipped entries, yields true. validateAction is only
        /// passed to the logger.
        /// </summary>
        public override bool ValidateAllDocuments(ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.ValidateAction validateAction, ProjectService projectService)
        {
            bool isResultCorrect = false;


            try
            {
                isResultCorrect = true;
                foreach (ScanImage image in projectService.ScanProject.ScanImageList)
                {

                    if (image == null)
                        continue;
                    foreach (IxtadorLayer layer in image.ShapeDocument.LayerList)
                    {
                        // Only the NoValidation bit is tested; a layer with other flags set is
                        // still checked unless that bit is also present.
                        if ((layer.LayerFlag & LayerFlags.NoValidation) != 0)
                            continue;
                        foreach (IxtadorShape shape in layer.ShapeList)
                        {
                            // Because the loop returns at the first false, the accumulated value
                            // is true whenever this line runs, so it simply takes the latest
                            // result.
                            isResultCorrect &= UnitUtility.IsShapeCorrect(shape);
                            if (!isResultCorrect)
                                return false;
                        }


                    }
                }

                return isResultCorrect;
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService, isResultCorrect);
                throw;
            }
        }

        /// <summary>
        /// For each selected shape this checks every shape of that shape's scan image, not only the
        /// selection, so one selected shape puts its whole image under test. A null or empty
        /// selection returns true. An image with several selected shapes is checked once per
        /// selected shape.
        /// </summary>
        public override bool ValidateSelectedShape(ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.ValidateAction validateAction, ProjectService projectService)
        {
            bool isResultCorrect = false;
            IDocumentShape documentShape = null;
            try
            {
                isResultCorrect = true;
                if (Canvas.SelectedShapes != null)
                {
                    if (Canvas.SelectedShapes.Count > 0)
                    {
                        foreach (IxtadorShape selectedShape in Canvas.SelectedShapes)
                        {
                            documentShape = selectedShape as IDocumentShape;
                            // DocumentID is used as a position in ScanImageList, so each selected
                            // shape must implement IDocumentShape and carry an id that indexes the
                            // list.
                            foreach (IxtadorLayer layer in projectService.ScanProject.ScanImageList[documentShape.DocumentID].ShapeDocument.LayerList)
                            {
                                foreach (IxtadorShape shape in layer.ShapeList)
                                {
                                    isResultCorrect &= UnitUtility.IsShapeCorrect(shape);
                                    if (!isResultCorrect)
                                        return false;
                                }
                            }
                        }

                    }

                }
                return isResultCorrect;

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService, isResultCorrect, documentShape);
                throw;
            }
        }

        /// <summary>
        /// Combines the bounding boxes of all scan images, each first passed to
        /// CheckUnitTypeAndConvert with its document unit and the project's default unit. The
        /// bounds start at zero, so the result always contains the origin: boxes (5,5)-(10,10) and
        /// (2,8)-(7,12) give (0,0)-(10,12).
        /// </summary>
        public override IxtadorRectangle ComputeDocumentWorldExtents(ValidateAction validateAction, ProjectService projectService)
        {
            float xMin = default(float), yMin = default(float), xMax = default(float), yMax = default(float);
            int i = 0;
            IxtadorRectangle boundingBox = null;
            try
            {
                xMin = 0.0f;
                yMin= 0.0f;
                xMax = 0.0f;
                yMax = 0.0f;
                for (i = 0; i < projectService.ScanProject.ScanImageList.Count; i++)
                {
                    boundingBox = projectService.ScanProject.ScanImageList[i].ShapeDocument.DocumentBoundingBox;
                    // Images whose document has no bounding box are skipped; if none has one, the
                    // result is the zero rectangle.
                    if (boundingBox != null)
                    {
                        UnitUtility.CheckUnitTypeAndConvert(boundingBox, projectService.ScanProject.ScanImageList[i].ShapeDocument.Units, projectService.ScanProject.ProjectSettings.DefaultUnit);
                            xMin = Math.Min(xMin, boundingBox.LowerLeftPoint.X);
                        yMin = Math.Min(yMin, boundingBox.LowerLeftPoint.Y);
                        xMax = Math.Max(xMax, boundingBox.UpperRightPoint.X);
                        yMax = Math.Max(yMax, boundingBox.UpperRightPoint.Y);
                    }
                }

                // The constructor takes both x bounds before both y bounds, unlike the
                // corner-by-corner order used in the loop.
                return new IxtadorRectangle(xMin, xMax, yMin, yMax);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService, xMin, yMin, xMax, yMax, i, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Works like the overload above, but each image's box comes from
        /// GetDocumentBoundingBoxWithoutShapeFlags with NoDisplay, so shapes carrying that flag do
        /// not enlarge it; the zero seed still keeps the origin inside the result.
        /// </summary>
        public override IxtadorRectangle ComputeDocumentWorldExtents(ValidateAction validateAction, ProjectService projectService, IxtadorShapeFlags shapeFlagEx)
        {
            float xMin = default(float), yMin = default(float), xMax = default(float), yMax = default(float);
            int i = 0;
            IxtadorRectangle boundingBox = null;
            try
            {
                xMin = 0.0f;
                yMin = 0.0f;
                xMax = 0.0f;
                yMax = 0.0f;
                for (i = 0; i < projectService.ScanProject.ScanImageList.Count; i++)
                {
                    boundingBox = projectService.ScanProject.ScanImageList[i].ShapeDocument.GetDocumentBoundingBoxWithoutShapeFlags(IxtadorShapeFlags.NoDisplay);
                    if (boundingBox != null)
                    {
                        UnitUtility.CheckUnitTypeAndConvert(boundingBox, projectService.ScanProject.ScanImageList[i].ShapeDocument.Units, projectService.ScanProject.ProjectSettings.DefaultUnit);
                        xMin = Math.Min(xMin, boundingBox.LowerLeftPoint.X);
                        yMin = Math.Min(yMin, boundingBox.LowerLeftPoint.Y);
                        xMax = Math.Max(xMax, boundingBox.UpperRightPoint.X);
                        yMax = Math.Max(yMax, boundingBox.UpperRightPoint.Y);
                    }
                }

                return new IxtadorRectangle(xMin, xMax, yMin, yMax);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService,shapeFlagEx, xMin, yMin, xMax, yMax, i, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Combines the boundaries of the selected shapes, seeded from the first, and returns null
        /// when nothing is selected. Shapes whose Boundary returns false are skipped. Example:
        /// boxes (1,2)-(3,4) and (0,5)-(2,6) give (0,2)-(3,6). Unlike the document extents, the
        /// origin is not forced in.
        /// </summary>
        public override IxtadorRectangle ComputeComboShapeWorldExtents(ValidateAction validateAction, ProjectService projectService)
        {
            IxtadorRectangle composedRect = null;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorRectangle item = null;
            try
            {
                if (Canvas.SelectedShapes.Count > 0)
                {
                    composedRect = new IxtadorRectangle();
                    // The loop visits this first shape again, which leaves the seed unchanged
                    // since a box cannot extend itself.
                    Canvas.SelectedShapes[0].Boundary(composedRect);
                    enumerator = Canvas.SelectedShapes.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        IxtadorShape shape = enumerator.Current;
                        item = new IxtadorRectangle();
                        if (shape.Boundary(item))
                        {
                            // Each corner coordinate is widened separately, so the result can take
                            // its x from one shape and its y from another.
                            if (composedRect.LowerLeftPoint.X > item.LowerLeftPoint.X)
                                composedRect.LowerLeftPoint.X = item.LowerLeftPoint.X;

                            if (composedRect.LowerLeftPoint.Y > item.LowerLeftPoint.Y)
                                composedRect.LowerLeftPoint.Y = item.LowerLeftPoint.Y;

                            if (composedRect.UpperRightPoint.X < item.UpperRightPoint.X)
                                composedRect.UpperRightPoint.X = item.UpperRightPoint.X;

                            if (composedRect.UpperRightPoint.Y < item.UpperRightPoint.Y)
                                composedRect.UpperRightPoint.Y = item.UpperRightPoint.Y;
                        }
                    }

                    return composedRect;
                }
                return null;
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService, composedRect, enumerator, item);
                throw;
            }
        }

        /// <summary>
        /// Same combination as above, but a shape is left out when its ShapeFlag shares any bit
        /// with shapeFlagEx; with shapeFlagEx set to NoDisplay, a shape flagged NoDisplay adds
        /// nothing. Null is returned only for an empty selection.
        /// </summary>
        public override IxtadorRectangle ComputeComboShapeWorldExtents(ValidateAction validateAction, ProjectService projectService, IxtadorShapeFlags shapeFlagEx)
        {
            IxtadorRectangle composedRect = null;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorShape shape = null;
            IxtadorRectangle item = null;
            try
            {
                if (Canvas.SelectedShapes.Count > 0)
                {
                    composedRect = new IxtadorRectangle();
                    // The seed comes from the first selected shape even if that shape carries a
                    // flag in shapeFlagEx, so an excluded shape can still widen the result. If its
                    // boundary is not valid, the seed holds whatever a new IxtadorRectangle holds.
                    bool isValidBoundary = Canvas.SelectedShapes[0].Boundary(composedRect);
                    enumerator = Canvas.SelectedShapes.GetEnumerator();
                  
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        // The flags are compared as ints, so an overlap of any single bit is
                        // enough to exclude the shape.
                        if( ((int)shape.ShapeFlag & (int)shapeFlagEx ) == 0)
                        {
                            item = new IxtadorRectangle();
                            if (shape.Boundary(item))
                            {

                                if (composedRect.LowerLeftPoint.X > item.LowerLeftPoint.X)
                                    composedRect.LowerLeftPoint.X = item.LowerLeftPoint.X;

                                if (composedRect.LowerLeftPoint.Y > item.LowerLeftPoint.Y)
                                    composedRect.LowerLeftPoint.Y = item.LowerLeftPoint.Y;

                                if (composedRect.UpperRightPoint.X < item.UpperRightPoint.X)
                                    composedRect.UpperRightPoint.X = item.UpperRightPoint.X;

                                if (composedRect.UpperRightPoint.Y < item.UpperRightPoint.Y)
                                    composedRect.UpperRightPoint.Y = item.UpperRightPoint.Y;
                            }
                        }
                       
                    }

                    return composedRect;
                }
                return null;
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService, shapeFlagEx, composedRect, enumerator, shape, item);
                throw;
            }
        }

        /// <summary>
        /// Reports the unit of the canvas document, while GetVirtualWorld reports the project's
        /// default unit; the whole-project align vectors use this one and the selection-based ones
        /// use the other.
        /// </summary>
        public override Unit GetWorld(ValidateAction validateAction, ProjectService projectService)
        {
            try
            {
                return Canvas.Document.Units;
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService);
                throw;
            }
        }

        public override Unit GetVirtualWorld(ValidateAction validateAction, ProjectService projectService)
        {
            try
            {
                return projectService.ScanProject.ProjectSettings.DefaultUnit;
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, validateAction, projectService);
                throw;
            }

        }

        /// <summary>
        /// Emits one vector image per scan image in list order, skipping images flagged NoMarking.
        /// Each image takes its distance unit from its own document and its poly-delay and
        /// sky-writing switches from the project settings. ConvertShapes gets false here, whereas
        /// the selection-based variant passes true.
        /// </summary>
        public override void CreateDocumentVectorData(ScanDocument scanDocument, ValidateAction validateAction, ProjectService projectService)
        {
            ScanProject scanProject = null;
            int imageIndex = 0;
            ScanImage scanImage = null;
            DistanceUnit distUnit = default(DistanceUnit);
            VectorImage vectorImage = null;
            Unit unit = null;
            try
            {
                scanProject = projectService.ScanProject;
                for (imageIndex = 0; imageIndex < scanProject.ScanImageList.Count; imageIndex++)
                {
                    scanImage = scanProject.ScanImageList[imageIndex];
                    // Only the NoMarking bit decides; other attribute bits do not stop an image
                    // from being emitted.
                    if( ((int)scanImage.ScanImageAttributes & (int)ScanImage.ScanImageAttribute.NoMarking) == 0)
                    {
                        unit = scanProject.ScanImageList[imageIndex].ShapeDocument.Units;
                        distUnit = UnitUtility.ConvertUnitToDistanceUnit(unit.UnitType);
                        vectorImage = scanDocument.CreateVectorImage(scanImage.DocumentName, distUnit);
                        vectorImage.VariablePolyDelayEnabled = scanProject.ProjectSettings.VariablePolyDelayEnabled;
                        vectorImage.SkyWritingEnabled = scanProject.ProjectSettings.SimulatedSkyWritingEnabled;

                        UnitUtility.ConvertShapes(validateAction, scanProject, scanImage, vectorImage, false);
                    }
                    

                }

                // Appended once after the loop, even when every image was skipped and no vector
                // image was created.
                scanDocument.Scripts.Add(new ScanningScriptChunk(OperationName.AddLayer, OperationArgs.EndOfData));

            
            
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, scanProject, imageIndex, scanImage, distUnit, vectorImage, unit);
                throw;

            }

        }


        /// <summary>
        /// Builds the alignment image from the extents of all scan images: a single dot when the
        /// extents have zero width and height, otherwise their outline as a rectangle. The distance
        /// unit comes from GetWorld, the mark speed from the application preference and the
        /// project, and the repeat count from DryRunCount.
        /// </summary>
        public override void CreateCrossAlignVector(ScanDocument scanDocument,ValidateAction validateAction, ProjectService projectService)
        {
            IxtadorRectangle boundaryBox = null;
            DistanceUnit distanceUnit = default(DistanceUnit);
            VectorImage crossAlignImage = null;
            Unit world = null;
            try
            {

                 boundaryBox = ComputeDocumentWorldExtents(validateAction, projectService);
                 world = GetWorld(validateAction, projectService);

                 distanceUnit = UnitUtility.ConvertUnitToDistanceUnit(world.UnitType);
                crossAlignImage = scanDocument.CreateVectorImage(AlignMarkGenerator.AlignImageName, distanceUnit);
                crossAlignImage.VariablePolyDelayEnabled = projectService.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                crossAlignImage.SkyWritingEnabled = projectService.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                crossAlignImage.SetMarkSpeed(UnitUtility.ConvertMarkSpeedToDistanceUnit(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference, projectService.ScanProject));
                crossAlignImage.SetRepeatCount(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
                // Only both sizes at zero give a dot; a zero width with a nonzero height still
                // falls through to AddRectangle.
                if (boundaryBox.Width == 0)
                {
                    if (boundaryBox.Height == 0)
                    {
                        crossAlignImage.AddDot(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, 0, 10);
                        return;
                    }
                }

                crossAlignImage.AddRectangle(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, boundaryBox.Width, boundaryBox.Height, 0,0);
            
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, boundaryBox, distanceUnit, crossAlignImage, world);
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above except that the extents come from the
        /// ComputeDocumentWorldExtents overload taking shapeFlagEx, which is passed through to it.
        /// </summary>
        public override void CreateCrossAlignVector(ScanDocument scanDocument, ValidateAction validateAction, ProjectService projectService, IxtadorShapeFlags shapeFlagEx)
        {
            IxtadorRectangle boundaryBox = null;
            DistanceUnit distanceUnit = default(DistanceUnit);
            VectorImage crossAlignImage = null;
            Unit world = null;
            try
            {

                boundaryBox = ComputeDocumentWorldExtents(validateAction, projectService,shapeFlagEx);
                world = GetWorld(validateAction, projectService);

                distanceUnit = UnitUtility.ConvertUnitToDistanceUnit(world.UnitType);
                crossAlignImage = scanDocument.CreateVectorImage(AlignMarkGenerator.AlignImageName, distanceUnit);
                crossAlignImage.VariablePolyDelayEnabled = projectService.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                crossAlignImage.SkyWritingEnabled = projectService.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                crossAlignImage.SetMarkSpeed(UnitUtility.ConvertMarkSpeedToDistanceUnit(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference, projectService.ScanProject));
                crossAlignImage.SetRepeatCount(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
                if (boundaryBox.Width == 0)
                {
                    if (boundaryBox.Height == 0)
                    {
                        crossAlignImage.AddDot(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, 0, 10);
                        return;
                    }
                }

                crossAlignImage.AddRectangle(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, boundaryBox.Width, boundaryBox.Height, 0, 0);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, shapeFlagEx, boundaryBox, distanceUnit, crossAlignImage, world);
                throw;
            }
        }

        /// <summary>
        /// Builds one vector image for each selected shape's scan image. Several selected shapes
        /// from one image produce that image once.
        /// </summary>
        public override void CreateComboShapeVectorData(ScanDocument scanDocument, ValidateAction validateAction, ProjectService projectService)
        {
            IEnumerator<IxtadorShape> enumerator = null;
            IDocumentShape documentShape = null;
            ScanImage scanImage = null;
            DistanceUnit distUnit = default(DistanceUnit);
            VectorImage vectorImage = null;
            Unit unit = null;
            try
            {
               
                if (Canvas.SelectedShapes != null)
                {
                    if (Canvas.SelectedShapes.Count > 0)
                    {
                        enumerator = Canvas.SelectedShapes.GetEnumerator();
                        // Records each document id once its image has been emitted; HashSet.Add
                        // returns false on a repeat, and because it is evaluated after the
                        // NoMarking test, a NoMarking image is never recorded.
                        HashSet<int> builtDocumentIds = new HashSet<int>();
                        while (enumerator.MoveNext())
                        {
                            documentShape = enumerator.Current as IDocumentShape;
                            // DocumentID is used as a position in ScanImageList, so each selected
                            // shape must implement IDocumentShape with an id that indexes the
                            // list.
                            scanImage = projectService.ScanProject.ScanImageList[documentShape.DocumentID];
                            if( ((int)scanImage.ScanImageAttributes & (int)ScanImage.ScanImageAttribute.NoMarking) == 0 && builtDocumentIds.Add(documentShape.DocumentID))
                            {
                                unit = scanImage.ShapeDocument.Units;
                                distUnit = UnitUtility.ConvertUnitToDistanceUnit(unit.UnitType);
                                vectorImage = scanDocument.CreateVectorImage(scanImage.DocumentName, distUnit);
                                vectorImage.VariablePolyDelayEnabled = projectService.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                                vectorImage.SkyWritingEnabled = projectService.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                                // Passes true here, where the whole-project path in
                                // CreateDocumentVectorData passes false.
                                UnitUtility.ConvertShapes(validateAction, projectService.ScanProject, scanImage, vectorImage, true);
                            }

                        }

                        // Added once after the loop, but only for a non-empty selection; a null or
                        // empty selection emits nothing at all.
                        scanDocument.Scripts.Add(new ScanningScriptChunk(OperationName.AddLayer, OperationArgs.EndOfData));
                    }
                }

            }
            catch(System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, enumerator, documentShape, scanImage, distUnit, vectorImage, unit);
                throw;
            }

        }

        /// <summary>
        /// Frames the current selection instead of the whole project: the extents come from
        /// ComputeComboShapeWorldExtents and the unit from GetVirtualWorld, the project's default
        /// unit. The dot or rectangle is then built as in CreateCrossAlignVector, with the same
        /// speed, repeat count and project switches.
        /// </summary>
        public override void CreateComboCrossAlignVector(ScanDocument scanDocument, ValidateAction validateAction, ProjectService projectService)
        {
            IxtadorRectangle boundaryBox = null;
            DistanceUnit distanceUnit = default(DistanceUnit);
            VectorImage crossAlignImage = null;
            Unit world = null;
            try
            {

                // This is null when nothing is selected, and then no frame is built.
                boundaryBox = ComputeComboShapeWorldExtents(validateAction, projectService);
                if (boundaryBox == null)
                    return;
                world = GetVirtualWorld(validateAction, projectService);

                distanceUnit = UnitUtility.ConvertUnitToDistanceUnit(world.UnitType);
                crossAlignImage = scanDocument.CreateVectorImage(AlignMarkGenerator.AlignImageName, distanceUnit);
                crossAlignImage.VariablePolyDelayEnabled = projectService.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                crossAlignImage.SkyWritingEnabled = projectService.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                crossAlignImage.SetMarkSpeed(UnitUtility.ConvertMarkSpeedToDistanceUnit(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference, projectService.ScanProject));
                crossAlignImage.SetRepeatCount(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
                if (boundaryBox.Width == 0)
                {
                    if (boundaryBox.Height == 0)
                    {
                        crossAlignImage.AddDot(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, 0, 10);
                        return;
                    }
                }

                crossAlignImage.AddRectangle(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, boundaryBox.Width, boundaryBox.Height, 0, 0);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, boundaryBox, distanceUnit, crossAlignImage, world);
                throw;
            }

        }

        /// <summary>
        /// Same frame as the overload above, except that shapes sharing a bit with shapeFlagEx do
        /// not widen the bounds; nothing is built when the selection is empty.
        /// </summary>
        public override void CreateComboCrossAlignVector(ScanDocument scanDocument, ValidateAction validateAction, ProjectService projectService, IxtadorShapeFlags shapeFlagEx)
        {
            IxtadorRectangle boundaryBox = null;
            DistanceUnit distanceUnit = default(DistanceUnit);
            VectorImage crossAlignImage = null;
            Unit world = null;
            try
            {

                boundaryBox = ComputeComboShapeWorldExtents(validateAction, projectService, shapeFlagEx);
                if (boundaryBox == null)
                    return;
                world = GetVirtualWorld(validateAction, projectService);

                distanceUnit = UnitUtility.ConvertUnitToDistanceUnit(world.UnitType);
                crossAlignImage = scanDocument.CreateVectorImage(AlignMarkGenerator.AlignImageName, distanceUnit);
                crossAlignImage.VariablePolyDelayEnabled = projectService.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
                crossAlignImage.SkyWritingEnabled = projectService.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                crossAlignImage.SetMarkSpeed(UnitUtility.ConvertMarkSpeedToDistanceUnit(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference, projectService.ScanProject));
                crossAlignImage.SetRepeatCount(projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
                if (boundaryBox.Width == 0)
                {
                    if (boundaryBox.Height == 0)
                    {
                        crossAlignImage.AddDot(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, 0, 10);
                        return;
                    }
                }

                crossAlignImage.AddRectangle(boundaryBox.LowerLeftPoint.X, boundaryBox.LowerLeftPoint.Y, boundaryBox.Width, boundaryBox.Height, 0, 0);

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, scanDocument, validateAction, projectService, shapeFlagEx, boundaryBox, distanceUnit, crossAlignImage, world);
                throw;
            }
        }


        /// <summary>
        /// Undo and redo follow the canvas stack, the view commands follow
        /// FeatureManager.PopupLicense for their feature, SelectAllShapes is always allowed and any
        /// other operation is refused. args is only passed to the logger.
        /// </summary>
        public override bool IsSupportedOperation(OperationType operationType, object args)
        {
            try
            {
                switch (operationType)
                {
                    case OperationType.Undo:
                        return CanUndo;
                        
                    case OperationType.Redo:
                        return CanRedo;

                        
                    case OperationType.ZoomWindow:
                        return FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomWindow);
                    case OperationType.ZoomAll:
                        return FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomAll);
                    case OperationType.ZoomIn:
                    case OperationType.ZoomOut:
                        return FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut);
                    case OperationType.Pan:
                        return FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan);
                    case OperationType.ZoomWindowAll:
                        return FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan);
                    case OperationType.SelectAllShapes:
                        return true;

                    default:
                        return false;
                }

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, operationType, args);
                throw;
            }

        }

        /// <summary>
        /// The license is checked again at run time, so a call that never went through
        /// IsSupportedOperation still cannot pan or zoom without it. Undo and Redo run only when
        /// the canvas stack allows, and operations not listed here are ignored without an error.
        /// </summary>
        public override void RunOperation(OperationType operationType, object args)
        {
            try
            {
                switch (operationType)
                {
                    case OperationType.SelectAllShapes:
                        SelectAllShapes();
                        break;

                    case OperationType.Pan:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan))
                            Canvas.Pan();
                        break;
                    case OperationType.ZoomAll:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomAll))
                            Canvas.ZoomAll();
                        break;
                    case OperationType.ZoomIn:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut))
                            Canvas.ZoomIn();
                        break;
                    case OperationType.ZoomOut:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomInOut))
                            Canvas.ZoomOut();
                        break;
                    case OperationType.ZoomWindow:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.ZoomWindow))
                            Canvas.ZoomWindow();
                        break;
                    case OperationType.Undo:
                        if (CanUndo)
                            Undo();
                        break;
                    case OperationType.Redo:
                        if (CanRedo)
                            Redo();
                        break;
                    case OperationType.ZoomWindowAll:
                        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.View.Pan))
                            CanvasConfigurationUtility.ShowField(Canvas, 0, 0);
                        break;
                        

                }
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, operationType, args);
                throw;
            }
        }


        #endregion

        #region Overrides of ViewModelBase

        /// <summary>
        /// A canvas tool is started only when it is a select or draw operation and
        /// CanvasOperationUtility reports that this canvas supports it; any other operation is
        /// dropped without notice.
        /// </summary>
        internal void StartOperation(CanvasOperation operation)
        {
          
            try
            {
                if (CanvasOperationExtensions.IsSelectOrDrawOperation(operation))
                {
                    if (CanvasOperationUtility.IsSupportedOperation(operation, Canvas))
                    {
                        Canvas.StartOperation(operation);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, operation);
                throw;
            }

        }


        #region Overrides of ViewModelBase

        /// <summary>
        /// Refreshes in a fixed order: the active shape first, then the helper's shape count, then
        /// its general update.
        /// </summary>
        public override void UIUpdated()
        {
            try
            {
                UpdateActiveShape();
                _compositeImageHelper.UpdateShapeListCount();
                _compositeImageHelper.Update();

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }


        #endregion

        /// <summary>
        /// Forwards to the helper; UIUpdated and ClearAllUndoRedoHelperHistory both call this
        /// before their other steps.
        /// </summary>
        public void UpdateActiveShape()
        {
            try
            {
                _compositeImageHelper.UpdateActiveShape();
                


            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Passes the unit and the two sizes to the helper unchanged.
        /// </summary>
        public void SetViewWorlUnit(Unit unit, float width, float height)
        {
            try
            {
                _compositeImageHelper.SetViewWorlUnit(unit, width, height);
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, unit, width, height);
                throw;
            }
        }

        #endregion

     

        #endregion

        #region ClearUndoRedoStack

        /// <summary>
        /// Empties the canvas stack first and then the helper's removed-shape list, so both sources
        /// of undo state are cleared together.
        /// </summary>
        public void ClearUndoRedoStack()
        {
            try
            {
                Canvas.UndoRedoStack.ClearUndoRedoStack();
                _compositeImageHelper.ClearRemoveShapeList();
       
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
            

          
        } 

        /// <summary>
        /// UpdateActiveShape runs before the stacks are cleared, so the helper has seen the current
        /// active shape when the clearing happens.
        /// </summary>
        public void ClearAllUndoRedoHelperHistory()
        {
            try
            {
                UpdateActiveShape();
                ClearUndoRedoStack();
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        

#endregion
        #region Overrides of ViewModelBase

        /// <summary>
        /// Passes the command tag to the helper untouched.
        /// </summary>
        public override void UpdateOperationCommand(string commandTag)
        {
            try
            {
                _compositeImageHelper.UpdateOperationCommand(commandTag);
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, commandTag);
                throw;
            }

        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// Releases the canvas through Dispose(true) and tells the garbage collector not to
        /// finalize this object.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the canvas and then raises a change for Canvas so listeners see it as null;
        /// afterwards members that dereference Canvas, such as CanUndo, throw.
        /// </summary>
        public override void Unload()
        {
            try
            {
                Dispose();
                _canvas = null;
                RaisePropertyChanged(() => Canvas);
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }

        }

        #endregion

        #region Overrides of ViewModelBase

        /// <summary>
        /// Forwards each tick to the helper; nothing else is done here.
        /// </summary>
        public override void TickUpdate()
        {
            try
            {
                _compositeImageHelper.TickUpdate();

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }
        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// This view takes no action on a selection update; only exceptions would be logged.
        /// </summary>
        public override void SelectUpdate()
        {
            try
            {
             

            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this);
                throw;
            }

        }

        #endregion

        #endregion
        


        #endregion

       
        /// <summary>
        /// On the first call with disposing true, the canvas is disposed and the field cleared; the
        /// guard flag is set even when disposing is false, so later calls do nothing. The null
        /// check reads the Canvas property, which returns the same field that is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (!this._disposed)
                {

                    if (disposing && Canvas != null)
                    {
                        _canvas.Dispose();
                        _canvas = null;

                    }

                    this._disposed = true;
                }
            }
            catch (System.Exception ex)
            {
                DesignerExceptionPolicy.Handle(ex, this, disposing);
                throw;
            }

        }
    }
}
