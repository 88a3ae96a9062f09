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
        /// Maps an insert kind to its action. Values up to the first threshold are matched
        /// individually; larger values are taken as offsets from two bases, and each switch tries
        /// its own offset range.
        /// </summary>
        protected override IAction CreateCustomInsertingAction(InsertingAction insertActType)
        {
            int actionType = (int)insertActType;
            if (actionType <= ROK.A(83127))
            {
                if (actionType == ROK.A(83131))
                {
                    return new YXJ(ROK.A(83171) != 0, context)
                    {
                        A = (ROK.A(83175) != 0)
                    };
                }
                if (actionType == ROK.A(83135))
                {
                    return new AYJ(ROK.A(83179) != 0, this.context)
                    {
                        A = (ROK.A(83183) != 0)
                    };
                }
                return null;
            }

            switch (actionType - ROK.A(83139))
            {
                case 0:
                    return new CBK();
                case 2:
                    return new UBK(ROK.A(83147) != 0, context);
                case 6:
                    return new XAK();
                case 7:
                    return new BAK();
                case 8:
                    return new SBK();
                // These offsets are claimed by the first range but have no action, so they return
                // null and never reach the second switch.
                case 1:
                case 3:
                case 4:
                case 5:
                    return null;
            }

            switch (actionType - ROK.A(83143))
            {
                case 0:
                    return new UBK(ROK.A(83155) != 0, context);
                case 1:
                    // Both image-related kinds share the owner's scanned image, which is read when
                    // each action is created.
                    return new IBK(ROK.A(83151) != 0, context, this.owner.ScanImage);
                case 2:
                    return new SYJ(ROK.A(83159) != 0);
                case 3:
                    return new SYJ(ROK.A(83163) != 0);
                case 4:
                    return new IBK(ROK.A(83167) != 0, context, this.owner.ScanImage);
                case 5:
                    return new YXJ(ROK.A(83187) != 0, this.context)
                    {
                        A = (ROK.A(83191) != 0)
                    };
                case 6:
                    return new AYJ(ROK.A(83195) != 0, this.context)
                    {
                        A = (ROK.A(83199) != 0)
                    };
                default:
                    return null;
            }
        }
    }
}
