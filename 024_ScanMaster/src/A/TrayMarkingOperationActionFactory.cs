using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation.TrayMarking;
namespace A
{
    /// <summary>
    /// Supplies the tray marking action for one custom canvas operation and returns null for every
    /// other operation.
    /// </summary>
    internal class TrayMarkingOperationActionFactory : CanvasOperationActionFactory
    {
        private TrayMarkingAutomationObject trayMarking;

        private IScanProjectContext editor;

        private UndoRedoStack undoRedoStack;

        private int index;

        private ITrayMarkingEditorServices listener;

        /// <summary>
        /// All arguments are stored as given without null checks and are handed unchanged to each
        /// TrayLayoutAction created.
        /// </summary>
        public TrayMarkingOperationActionFactory(TrayMarkingAutomationObject trayMarking, IScanProjectContext editor, UndoRedoStack undoRedoStack, int index, ITrayMarkingEditorServices listener)
        {
            this.trayMarking = trayMarking;
            this.editor = editor;
            this.undoRedoStack = undoRedoStack;
            this.index = index;
            this.listener = listener;
        }

        protected override IAction CreateCustomOperationAction(CanvasOperation operationType)
        {
            try
            {
                // Only the operation matching ROK.A(132850) gets an action; a new TrayLayoutAction is built on
                // every call.
                if (operationType == (CanvasOperation)ROK.A(132850))
                {
                    return new TrayLayoutAction(trayMarking, listener, editor, undoRedoStack, index);
                }
                return null;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, operationType);
                throw;
            }
        }
    }
}
