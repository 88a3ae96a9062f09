using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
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
        private HKJ context;
        private ScanImageVM owner;

        public CustomInsertingActionFactory(ScanImageVM A, HKJ B)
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
        /// Maps an insert kind to its action: the spiral insert, whose dialog reads the project's
        /// settings; the other kinds are the base factory's.
        /// </summary>
        protected override IAction CreateCustomInsertingAction(InsertingAction insertActType)
        {
            if (insertActType == InsertingAction.Spiral)
            {
                return new ScanMaster.Actions.SpiralInsertingAction(this.context);
            }
            return null;
        }
    }
}
