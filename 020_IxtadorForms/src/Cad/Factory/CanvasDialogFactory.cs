/*
 * Maps a CanvasDialogType to a new dialog object. A derived factory gets the first say through
 * CreateCustomDialog, and any non-null result it returns is used as is. Otherwise a switch builds
 * the built-in dialog for the type. Types with no case return null, so callers must check for
 * null.
 */
using System;

namespace Ixtador.Forms.Cad.Factory
{
    /// <summary>
    /// A canvas dialog factory.
    /// </summary>
    public class CanvasDialogFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasDialogFactory"/> class.
        /// </summary>
        public CanvasDialogFactory()
        {
        }
        /// <summary>
        /// Creates a canvas dialog.
        /// </summary>
        /// <param name="dialogType">Type of the dialog.</param>
        /// <returns>A canvas dialog.</returns>
        public ICanvasDialog CreateDialog(CanvasDialogType dialogType)
        {
            // The virtual hook runs before the switch, so a derived factory can replace a built-in
            // dialog as well as add dialogs for types the switch does not handle.
            ICanvasDialog canvasDialog = this.CreateCustomDialog(dialogType);
            
            // Only a null from the hook falls through to the built-in mapping.
            if (canvasDialog != null)
            {
                return canvasDialog;
            }

            // Each call constructs a new dialog instance, and the factory caches nothing, so no
            // dialog state carries over from one request to the next.
            switch(dialogType)
            {
                case CanvasDialogType.HatchingInserting:
                    return new Dialog.HatchInsertingDialog();
                case CanvasDialogType.HatchingEditing:
                    return new Dialog.HatchEditingDialog();
                case CanvasDialogType.ScaleFactor:
                    return new Dialog.ScaleFactor();
                case CanvasDialogType.ArrayCreating:
                    return new Dialog.ArrayCreatingDialog();
                case CanvasDialogType.RectangularArrayEditing:
                    return new Dialog.RectangularArrayEditingDialog();
                case CanvasDialogType.FilletRadius:
                    return new Dialog.FilletRadius();
                case CanvasDialogType.SimpleText:
                    return new Dialog.SimpleTextDialog();
                case CanvasDialogType.SimplifyPolylinesTolerance:
                    return new Dialog.SimplifyPolylinesToleranceDialog();
                case CanvasDialogType.JoiningTolerance:
                    return new Dialog.JoiningToleranceDialog();
                case CanvasDialogType.Mirroring:
                    return new Dialog.MirrorDialog();
                case CanvasDialogType.OverlapRemoving:
                    return new Dialog.OverlapRemovingDialog();
                case CanvasDialogType.Divide:
                    return new Dialog.DivideDialog();
                case CanvasDialogType.SymmetricPolylineInserting:
                    return new Dialog.SymmetricPolylineInserting();
                case CanvasDialogType.SymmetricPolylineNoOfSides:
                    return new Dialog.SymmetricPolylineNoOfSides();
                case CanvasDialogType.PolarArrayEditing:
                    return new Dialog.PolarArrayEditingDialog();
                case CanvasDialogType.TextEditing:
                    return new Dialog.TextEditing();
                // PathTextEditing maps to the same dialog class as TextEditing, so both types get
                // an identical dialog here.
                case CanvasDialogType.PathTextEditing:
                    return new Dialog.TextEditing();
                case CanvasDialogType.SequenceEdit:
                    return new Dialog.SequenceEditorDialog();
                case CanvasDialogType.SpiralEditing:
                    return new Dialog.SpiralEditingDialog();
                case CanvasDialogType.BezierPathFreehandSmoothness:
                    return new Dialog.BezierPathSmoothnessDialog();
                // Any type without a case above, and not handled by the override, yields null
                // instead of an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a custom dialog if inherited class needs.
        /// </summary>
        /// <param name="dialogType">Type of the dialog.</param>
        /// <returns>A canvas dialog or <see langword="null"/>.</returns>
        protected virtual ICanvasDialog CreateCustomDialog(CanvasDialogType dialogType)
        {
            // The base implementation always returns null, so without an override CreateDialog
            // goes straight to the switch.
            return null;
        }
    }
}
