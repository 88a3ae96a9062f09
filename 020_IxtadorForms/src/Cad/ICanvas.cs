/*
 * Declares the canvas surface a host form drives: opening and saving the document, clipboard
 * commands, selection by shape or layer, zooming and panning, and starting shape insertion or
 * other operations. Hosts plug in behaviour through the Set...Factory methods and SetDrawHandler.
 * They learn about changes through the shape, viewport, context menu and localization events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Rulers;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad
{

    /// <summary>
    /// Canvas Interface = CI
    /// </summary>
    public interface ICanvas
    {
        // Undo/Redo Functionality
        int CanvasId { get; }
        UndoRedoStack UndoRedoStack { get; set; }

        int ShapePropertyRevisionNumber { get; }
          
        ShapeDocument Document { get; set; }

        // Event For Interactivity
        CanvasEnvironmentVariables Environment { get; }
        bool AntiAliasEnabled { get; set; }
        IxtadorPoint CurrentMousePointCoordinates { get; }
        ICanvasSnap Snap { get; }
       
        ReadOnlyCollection<IxtadorShape> SelectedShapes { get; }
        IxtadorLayer CurrentLayer { get; set; }

        // Editing Methods
        bool IsDocumentDirty { get; set; }
        bool UseHardwareAcceleration { get; set; }
        ShapeEditingStyle ShapeEditingMode { get; }
       
        void AddCustomShape(CustomShape.ICustomShape customShape);
        void RemoveCustomShape(CustomShape.ICustomShape customShape);

        void SelectShapes(IEnumerable<IxtadorShape> shapeList);
        void SelectLayer(IxtadorLayer layer);
        void AddToSelectedShapes(IxtadorShape shape);
        void AddToSelectedShapes(IList<IxtadorShape> shapeList);
        void RemoveFromSelectedShapes(IxtadorShape shape);
        void RemoveFromSelectedShapes(IList<IxtadorShape> shapeList);

        //Make a new shape 
        void StartInsertingNewShape(InsertingAction insertType);

        // Terminate current Action
        void StartOperation(CanvasOperation operationType);
        void TerminateCurrentActions();

        

        //Update Drawing
        void UpdateDrawing();

        // File Save/Open
        void SaveDocument(string fileName);
        /// <summary>
        /// Open and save each have a file-name and a Stream overload, so documents can also come
        /// from in-memory or other streams.
        /// </summary>
        void OpenDocument(string fileName);
        void SaveDocument(Stream stream);
        void OpenDocument(Stream stream);

        void Copy();
        void Cut();
        void Delete();
        void Paste();

        void SetRuler(Ruler ruler, RulerEdge rulerEdge);
        /// <summary>
        /// Sets origin and zoom in one call; the matching getters below are read-only, and
        /// FixedZoomFactor is the only zoom value with a setter.
        /// </summary>
        void UpdateViewport(float viewOriginX, float viewOriginY, float zoomFactor);

        float ViewOriginX { get; }
        float ViewOriginY { get; }
        float ZoomFactor { get; }

        float FixedZoomFactor { get; set; }

        IxtadorRectangle ClippingRectangle { get; }

        // Zooming
        void ZoomIn();
        void ZoomOut();
        void ZoomRectangle(IxtadorPoint lowerLeftCorner, IxtadorPoint upperRightPoint);
        void ZoomWindow();
        void ZoomAll();
        void FitViewToSelectedShapes();

        void Pan();
        void TerminatePanOrZoom();

        // Miscellaneous Operations
        void ShowAllActionDialogs(bool show);

        // General Methods
        void SetParentForm(IWin32Window iWin32Form);

        // Events
        event System.EventHandler<ShapeEventArgs> ShapePropertyChanged;
        /// <summary>
        /// ShapesAdded, ShapesDeleted, ShapesSelected and ShapePropertyChanged all use
        /// ShapeEventArgs, so one handler method can serve several of them.
        /// </summary>
        event System.EventHandler<ShapeEventArgs> ShapesAdded;
        event System.EventHandler<ShapeEventArgs> ShapesDeleted;
        event System.EventHandler<ShapeEventArgs> ShapesSelected;

        event System.EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;
        event System.EventHandler<ViewportChangeEventArgs> ViewportChanged;
        event System.EventHandler<LocalizeStringEventArgs> LocalizeString;
        event System.EventHandler<ShapeEventArgs> ShapeDocumentChanged;
        event System.EventHandler<ShapeEventArgs> ShapePropertyEditDialogRequested;

        /// <summary>
        /// These setters supply the factories for operations, dialogs, editing and inserting;
        /// IActionReceiver exposes the same kinds of factory read-only to running actions.
        /// </summary>
        void SetCanvasOperationActionFactory(CanvasOperationActionFactory factory);
        void SetDialogFactory(CanvasDialogFactory factory);
        void SetEditingActionFactory(EditingActionFactory factory);
        void SetInsertingActionFactory(InsertingActionFactory factory);
        /// <summary>
        /// The handler's CustomDrawSupported lets drawing be checked per shape before its own
        /// DrawShape methods are used.
        /// </summary>
        void SetDrawHandler(IShapeDrawCustom shapeDrawCustom);
    }
}
