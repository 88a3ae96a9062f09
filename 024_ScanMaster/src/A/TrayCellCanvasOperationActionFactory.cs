using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;

namespace A
{
    /// <summary>
    /// The tray cell editor's (TrayCellEditorControl) canvas operations: scaling scales its selected scan images
    /// (TrayCellScalingAction) and hands each scale to its image; the other operations are the canvas's own.
    /// </summary>
    internal class TrayCellCanvasOperationActionFactory : CanvasOperationActionFactory
    {
        private ITrayCellEditor owner;

        public TrayCellCanvasOperationActionFactory(ITrayCellEditor owner)
        {
            this.owner = owner;
        }

        protected override IAction CreateCustomOperationAction(CanvasOperation operationType)
        {
            try
            {
                if (operationType == CanvasOperation.Scale)
                {
                    return new TrayCellScalingAction(owner);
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
