/*
 * Maps three canvas operations, Paste, Save and SaveAll, to cell-viewer actions by overriding the
 * base factory's custom-action hook, giving each new action the cell viewer model held since
 * construction.
 */
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
using System;

namespace ScanMaster.Automation.TrayMarking.CellViewer {
    internal class CanvasOperationActionFactory : Ixtador.Forms.Cad.Factory.CanvasOperationActionFactory {
        /// <summary>
        /// Model handed to every action this factory creates; set once by the constructor and never
        /// replaced.
        /// </summary>
        private CellViewerModel _CellViewerModel;
        // Constructors 
        internal CanvasOperationActionFactory(CellViewerModel cellViewerModel) {
            this._CellViewerModel = cellViewerModel;
        }

        // Override Methods 
        protected override Ixtador.Forms.Cad.IAction CreateCustomOperationAction(Ixtador.Forms.Cad.CanvasOperation operationType) {
            try {
                if(operationType == CanvasOperation.Paste) {
                    return new CellPasteAction(this._CellViewerModel);
                } else if(operationType == CanvasOperation.Save) {
                    return new SaveImageAction(this._CellViewerModel);
                } else if(operationType == CanvasOperation.SaveAll) {
                    return new SaveAllAction(this._CellViewerModel);
                }
                // Any other operation yields null, the default of the interface type.
                return default(Ixtador.Forms.Cad.IAction);
            } catch(Exception ex) {
                ExceptionHandler.TopExceptionHandler(ex, this, operationType);
                // Rethrows after reporting so the original stack trace survives.
                throw;
            }
        }
    }
}
