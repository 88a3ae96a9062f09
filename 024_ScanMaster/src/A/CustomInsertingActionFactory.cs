using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
using ScanMaster.Customize;
using ScanMaster.Project.Marking.Input.Vector.Actions;
using ScanMaster.ViewModel;

namespace A
{
    /// <summary>
    /// Supplies the canvas with insert actions for the editor's own shape kinds; every unknown kind
    /// gets null.
    /// </summary>
    internal class CustomInsertingActionFactory : InsertingActionFactory
    {
        private object userSetting;
        private IScanProjectContext context;
        private ScanImageVM owner;

        public CustomInsertingActionFactory(ScanImageVM A, IScanProjectContext B)
        {
            this.context = B;
            this.owner = A;
        }

        /// <summary>
        /// Write-only; the stored value is not read by any code in this class.
        /// </summary>
        public object UserSetting
        {
            set
            {
                try
                {
                    userSetting = value;
                }
                catch (Exception E)
                {
                    QPK.D(E, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps an insert kind to its action: the spiral and barcode inserts, whose dialogs read the
        /// project's settings, and the drill shape inserts of the editor's own kinds
        /// (CustomInsertingType); the other kinds are the base factory's.
        /// </summary>
        protected override IAction CreateCustomInsertingAction(InsertingAction insertActType)
        {
            if (insertActType == InsertingAction.Spiral)
            {
                return new ScanMaster.Actions.SpiralInsertingAction(this.context);
            }
            if (insertActType == InsertingAction.Barcode)
            {
                return new ScanMaster.Plugin.Action.BarcodeInsertAction(this.context);
            }
            // The drill shape is fitted into the box the user drags; the unscaled one keeps the
            // drill file's own coordinates.
            if ((int)insertActType == (int)CustomInsertingType.DrillShape)
            {
                return new DrillShapeInsertingAction(false);
            }
            if ((int)insertActType == (int)CustomInsertingType.DrillShapeUnScaled)
            {
                return new DrillShapeInsertingAction(true);
            }
            return null;
        }
    }
}
