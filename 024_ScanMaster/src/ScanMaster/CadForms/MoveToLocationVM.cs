/*
 * Holds the values for a move-to-location dialog: the reference position style, kept in the
 * inherited property store, and the X and Y start coordinates, kept in plain fields.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    public class MoveToLocationVM : PropertyStoreViewModelBase
    {
        private float startLocationX;
        private float startLocationY;

        public MoveToLocationVM()
        {
        }

        #region Properties
        public ReferencePositionStyle StartPositionType
        {
            get { return this.GetFromStore(() => StartPositionType); }
            set { this.SetToStore(() => StartPositionType, value); }
        }

        /// <summary>
        /// Unlike StartPositionType, the coordinates bypass GetFromStore and SetToStore, so setting
        /// one only writes its backing field; both start at zero.
        /// </summary>
        public float StartLocationX
        {
            get { return startLocationX; }
            set { startLocationX = value; }
        }

        public float StartLocationY
        {
            get { return startLocationY; }
            set { startLocationY = value; }
        }
        #endregion
    }
}
