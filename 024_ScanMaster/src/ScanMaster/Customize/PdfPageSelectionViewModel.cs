using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.Customize
{
    /// <summary>
    /// The page of a many-paged document to import (PdfPageSelectionView's DataContext): the first
    /// page until the user picks another one within the document.
    /// </summary>
    internal sealed class PdfPageSelectionViewModel : PropertyStoreViewModelBase
    {
        public PdfPageSelectionViewModel(int totalNumberOfPages)
        {
            TotalNumberOfPages = totalNumberOfPages;
            SelectedPageNumber = 1;
        }

        public int TotalNumberOfPages { get; private set; }

        public int SelectedPageNumber
        {
            get { return GetFromStore(() => SelectedPageNumber); }
            set { SetToStore(() => SelectedPageNumber, value); }
        }
    }
}
