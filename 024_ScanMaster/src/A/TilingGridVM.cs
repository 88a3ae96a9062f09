/*
 * Base view model for a tiling grid that holds a list of selected face numbers and two virtual
 * hooks, ME and RefreshFromGrid, whose bodies are empty here.
 */
using System;
using System.Collections.Generic;
using ScanMaster.PropertyViewer;

namespace A
{
    class TilingGridVM : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
    {
        IList<int> selectedFaceNumberList;
        public IList<int> SelectedFaceNumberList
        {
            get
            {
                try
                {
                    return selectedFaceNumberList;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    selectedFaceNumberList = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The empty body makes calling this on the base type a no-op; derived types can override
        /// it.
        /// </summary>
        public virtual void ME()
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public virtual void RefreshFromGrid()
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public TilingGridVM()
            : base()
        {
            // Starts as an empty list, so reading SelectedFaceNumberList after construction
            // returns a list rather than null.
            SelectedFaceNumberList = new List<int>();
        }
    }
}
