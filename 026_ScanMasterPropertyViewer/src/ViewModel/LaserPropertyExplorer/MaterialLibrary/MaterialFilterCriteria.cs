/*
 * Keeps the material-library search criteria in the base-class property store and reports through
 * FilterActive whether any of them narrows the search.
 */
using ScanMasterDesigner.Framework.Wpf;
using Strings = A.PUK;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public class MaterialFilterCriteria : PropertyStoreViewModelBase
    {
        public MaterialFilterCriteria()
        {
        }

        /// <summary>
        /// Material, Process and Laser count as unfiltered only when they equal SearchKeywordAny.
        /// </summary>
        public string Material
        {
            get => GetFromStore(() => Material);
            set => SetToStore(() => Material, value);
        }
        public string Process
        {
            get => GetFromStore(() => Process);
            set => SetToStore(() => Process, value);
        }
        public string Laser
        {
            get => GetFromStore(() => Laser);
            set => SetToStore(() => Laser, value);
        }
        public string DescriptionContains
        {
            get => GetFromStore(() => DescriptionContains);
            set => SetToStore(() => DescriptionContains, value);
        }

        /// <summary>
        /// True once any criterion is set. For example, Material "Steel" with the rest left at the
        /// keyword gives true. The comparison is culture- and case-sensitive, and any non-empty
        /// description counts as a criterion.
        /// </summary>
        public bool FilterActive =>
             (string.Compare(Material, Strings.MaterialLibrary_SearchKeywordAny) == 0 &&
             string.Compare(Process, Strings.MaterialLibrary_SearchKeywordAny) == 0 &&
             string.Compare(Laser, Strings.MaterialLibrary_SearchKeywordAny) == 0 &&
             string.IsNullOrEmpty(DescriptionContains)) == false;

    }
}
