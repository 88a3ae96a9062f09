/*
 * Backs the modal dialog that asks for a symmetric polygon's number of sides and whether it is
 * inner or outer, and serves both as the view's data context and as the canvas dialog the CAD
 * layer calls. A caller runs Initialize to seed the side count, then ShowFormModal, which builds
 * the view with this model and maps a true WPF dialog result to OK and anything else to Cancel.
 * The cancel command closes that same view through CloseForm, so the view is kept in a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf;
using System.Linq.Expressions;
using Ixtador.Forms.Cad;
using System.Windows.Interop;
using Ixtador.Forms;
using Ixtador.Forms.Wpf;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Forms.Wpf.Controls;

namespace ScanMaster.CadForms
{
    public class SymmetricPolygonVM : PropertyStoreViewModelBase, ISymmetricPolygonInserting, ICanvasDialog
    {
        public SymmetricPolygonVM()
        {
            NumberOfSides = 5;
            Inner = true;
        }

        /// <summary>
        /// Gets or sets the default no of sides which is 5
        /// </summary>

        public int NumberOfSides
        {
            get { return GetFromStore(() => NumberOfSides); }
            set { SetToStore(() => NumberOfSides, value); }
        }

        /// <summary>
        /// Gets or sets whether an inner polygon is inscribed
        /// </summary>
        public bool Inner
        {
            get { return GetFromStore(() => Inner); }
            set { SetToStore(() => Inner, value); }
        }

        /// <summary>
        /// Gets or sets whether an outer polygon is inscribed
        /// </summary>
        public bool Outer
        {
            get { return GetFromStore(() => Outer); }
            set { SetToStore(() => Outer, value); }
        }

        /// <summary>
        /// The side limits are read from Const on each access, and this model does not check
        /// NumberOfSides against them.
        /// </summary>
        public static int MinNoOfSides
        {
            get { return Const.MinNoOfSides; }
        }
        public static int MaxNoOfSides
        {
            get { return Const.MaxNoOfSides; }
        }
        /// <summary>
        /// Each read of these properties builds a new command object that wraps the action.
        /// </summary>
        public DelegateCommand OkCommand { get { return new DelegateCommand(OkAction); } }
        public DelegateCommand CancelCommand { get { return new DelegateCommand(CancelAction); } }

        void OkAction()
        {
            try
            {
                bool noneSelected = Inner == false && Outer == false;
            }
            catch
            {
                NumberOfSides = 12;
            }
        }
        void CancelAction()
        {
            CloseForm();
        }
       
        /// <summary>
        /// Reports only the Inner flag, so a dialog with only Outer checked reads as not inscribed.
        /// </summary>
        public bool IsInscribePolygon
        {
            get
            {
               
                    if (Inner == true)
                    {
                        return true;
                    }
                    return false;
                
            }
        }

        /// <summary>
        /// Set by ShowFormModal; CloseForm does nothing while this is still null, that is, before
        /// the dialog has been shown.
        /// </summary>
        SymmetricPolygonView formView;
        public System.Windows.Forms.DialogResult ShowFormModal()
        {
            try
            {
                formView = new SymmetricPolygonView(this);
                bool? result = WindowHelper.ShowDialog(formView);
                if ((result == true))
                {
                    return System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    return System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }

        }

        public void CloseForm()
        {
            try
            {
                if (formView != null)
                {
                    formView.Close();
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// actReceiver is not used here; only the side count is stored, and it overwrites the
        /// constructor default of 5.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, int numberOfSides)
        {
            try
            {
                this.NumberOfSides = numberOfSides;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        public CanvasDialogType DialogType
        {
            get
            {
                return CanvasDialogType.SymmetricPolylineInserting;
            }
        }
    }
}
