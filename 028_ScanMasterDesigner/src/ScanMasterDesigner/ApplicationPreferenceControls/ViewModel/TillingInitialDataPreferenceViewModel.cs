using System;
using System.Collections.Generic;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// The grid a new tiling starts with: its type, rows and columns. The tiling page replaces the
    /// preference's grid by a new one of GridType before ApplyChangesToPreference writes the rows
    /// and columns into it.
    /// </summary>
    class TillingInitialDataPreferenceViewModel : PropertyStoreViewModelBase
    {
        IApplicationService m_ApplicationService;

        public TillingInitialDataPreferenceViewModel(IApplicationService applicationService)
        {
            m_ApplicationService = applicationService;
            TilingGridBase grid = applicationService.ApplicationPreference.TilingPreferences.TilingGrid;
            GridType = grid.TilingGridType;
            Rows = grid.CellGridInfo.Rows;
            Columns = grid.CellGridInfo.Columns;
        }

        public IEnumerable<TilingGridType> GridTypes => (TilingGridType[])Enum.GetValues(typeof(TilingGridType));

        public TilingGridType GridType
        {
            get { return GetFromStore(() => GridType); }
            set { SetToStore(() => GridType, value); }
        }

        public int Rows
        {
            get { return GetFromStore(() => Rows); }
            set { SetToStore(() => Rows, value); }
        }

        public int Columns
        {
            get { return GetFromStore(() => Columns); }
            set { SetToStore(() => Columns, value); }
        }

        public void ApplyChangesToPreference()
        {
            CellGridInfo cellGridInfo = m_ApplicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo;
            cellGridInfo.Rows = Rows;
            cellGridInfo.Columns = Columns;
        }
    }
}
