/*
 * Declares what the canvas offers a running action: adding, inserting, deleting and selecting
 * shapes, creating sub-actions that collect a point, length, angle or shape, and adding, pushing
 * or removing actions. It also exposes the document, undo stack, snapper, factories and viewport,
 * converts between real and pixel coordinates, and takes redraw requests by layer. Actions and
 * custom shapes receive it through their Initialize methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Canvas Action Receiver Interface = CAI 
    /// Use this interface to receive information from the canvas for the action
    /// </summary>
    public interface IActionReceiver
    {
        // Event For Interactivity
        void ShowDialog(Form form);

        // For Shape Creation
        void AddNewShapes(IxtadorShape shape);
        void AddNewShapes(IEnumerable<IxtadorShape> shapeList);
        /// <summary>
        /// Takes a reference shape to place the new shapes against, rather than appending them as
        /// AddNewShapes does.
        /// </summary>
        void InsertShapes(IxtadorShape referancePositionShape, IEnumerable<IxtadorShape> shapeList);
        void AddShapeAssociation(IxtadorShape dependentShape, IShapeAssociationHandler shapeChangeHandler);

        // For selection
        void AddToSelectedShapes(IxtadorShape shape);
        void AddToSelectedShapes(IList<IxtadorShape> shapes);
        void SelectShapes(IEnumerable<IxtadorShape> shapeList);
        void ClearSelectedShapes();

        // The most important thing, creating other actions
        CanvasDialogFactory CanvasDialogFactory { get; }
        CanvasOperationActionFactory CanvasOperationsActionFactory { get; }
        InsertingActionFactory InsertingActionFactory { get; }
        void DeleteShapes(IxtadorShape shape);
        void DeleteShapes(IEnumerable<IxtadorShape> shapeList);
        /// <summary>
        /// Each of these five returns a concrete action class rather than IAction, so the caller
        /// can reach members specific to the value it collects.
        /// </summary>
        AngleGettingAction CreateAngleGettingAction();
        LengthGettingAction CreateLengthGettingAction();
        LengthAndAngleGettingAction CreateLengthAndAngleGettingAction();
        PointGettingAction CreatePointGettingAction();
        ShapeGettingAction CreateShapeGettingAction();

        void RemoveAction(IAction action);
        void PushAction(IAction action);
        void AddAction(IAction action);
        void ShapePropertyChanged(IxtadorShape shape);
        void ShapePropertyChanged(IEnumerable<IxtadorShape> shapeList);

        ReadOnlyCollection<IxtadorShape> SelectedShapes { get; }
        ShapeDocument Document { get; set; }

        SnapProcessor Snapper { get; }
        EditingActionFactory EditingActionFactory { get; }
        ShapeEditingStyle ShapeEditingMode { get; }

        /// <summary>
        /// ToPixel and ToReal each come as a float-pair and an IxtadorPoint overload; by their
        /// parameter names, ToPixel takes real coordinates and ToReal takes pixel ones.
        /// </summary>
        IxtadorPoint ToPixel(float realX, float realY);
        IxtadorPoint ToReal(float pixelX, float pixelY);
        IxtadorPoint ToPixel(IxtadorPoint realPoint);
        IxtadorPoint ToReal(IxtadorPoint pixelPoint);

        /// <summary>
        /// The level is a flag set, so several layers can be redrawn in one call, e.g. ShapeLayers
        /// | Rulers = 0x05; the force overloads add a flag to the plain ones.
        /// </summary>
        void InvalidateView(InvalidateViewLevels level);
        void InvalidateView(InvalidateViewLevels level, bool force);
        void Invalidate(InvalidateViewLevels level);
        void Invalidate(InvalidateViewLevels level, bool force);

        float DistanceToPixel(float realDistance);
        float DistanceToReal(float pixelDistance);
        void SetCursorPosition(float cursorRealX, float cursorRealY);
        void AddController(Control ctrl);
        void RemoveController(Control ctrl);

        CanvasEnvironmentVariables Environment { get; }
        
        float ViewOriginX { get; }
        float ViewOriginY { get; }
        float ZoomFactor { get; }
        /// <summary>
        /// Sets origin and zoom together in one call; the three matching properties are read-only
        /// here.
        /// </summary>
        void UpdateViewport(float viewOriginX, float viewOriginY, float zoomFactor);
        
        bool UseLayerBitmap { get; set; }
        bool AntiAliasEnabled { get; set; }
        Cursor CanvasCursor { get; set; }

        IList<CustomShape.ICustomShape> CustomShapes { get; }
        
        /// <summary>
        /// The clipping bounds are read-only floats here, while ICanvas exposes the same area as
        /// one IxtadorRectangle.
        /// </summary>
        float ClippingRectangleTop { get; }
        float ClippingRectangleBottom { get; }
        float ClippingRectangleLeft { get; }
        float ClippingRectangleRight { get; }

        UndoRedoStack UndoRedoStack { get; set; }
        int CanvasId { get; }
        int UndoRedoTargetDocumentId { get; }
        /// <summary>
        /// Masked shapes are added as a set and cleared all at once, as no single-shape removal is
        /// declared.
        /// </summary>
        void AddToMaskedShapes(IEnumerable<IxtadorShape> shapes);
        void ClearMaskedShapes();

        string GetLocalizeString(string key);
  
        // Event for Dialog 
        event System.EventHandler<ActionDialogEventArgs> ShowAllActionDialogs;
        IxtadorPoint CurrentMousePointCoordinates { get; }

        CompositeIndex FindShapeIndex(IxtadorShape shape);
        void AddNewShapes(ShapeDocument shapeDocumentNeedToAdd);

        void StartOperation(CanvasOperation operationType);
        void ShowShapeEditDialog();

    }
}
