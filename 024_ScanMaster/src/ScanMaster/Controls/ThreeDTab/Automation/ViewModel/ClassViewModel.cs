/*
 * Holds the view state of one class read from a DLL. It keeps the class members sorted by kind, a
 * matching set of selected members for each kind, and a grouped list of member collections. The
 * selection flag and the class name are kept in the property store of the base class. Method and
 * property view models point back to this object through DllClass and read Constructors to decide
 * whether their instance members can be enabled.
 */
using System.Collections.ObjectModel;

using ScanMasterDesigner.Framework.Wpf;

using ScanMaster.Data.Automation.DllAutomation;


namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    class ClassViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Every collection starts empty here, so bindings and the member view models that read
        /// Constructors get a list rather than null, unless a setter replaces it.
        /// </summary>
        public ClassViewModel()
        {
            MemberCollections = new ObservableCollection<MemberCollectionViewModel>();
            SelectedMemberCollections = new ObservableCollection<MemberCollectionViewModel>();
            Methods = new ObservableCollection<ClassMemberViewModel>();
            Constructors = new ObservableCollection<ClassMemberViewModel>();
            Properties = new ObservableCollection<ClassMemberViewModel>();
            SelectedMethods = new ObservableCollection<ClassMemberViewModel>();
            SelectedConstructors = new ObservableCollection<ClassMemberViewModel>();
            SelectedProperties = new ObservableCollection<ClassMemberViewModel>();
        }

        public ObservableCollection<MemberCollectionViewModel> MemberCollections { get; set; }
        public ObservableCollection<MemberCollectionViewModel> SelectedMemberCollections { get; set; }
        public ObservableCollection<ClassMemberViewModel> Methods { get; set; }
        public ObservableCollection<ClassMemberViewModel> Constructors { get; set; }
        public ObservableCollection<ClassMemberViewModel> Properties { get; set; }

        public ObservableCollection<ClassMemberViewModel> SelectedMethods { get; set; }
        public ObservableCollection<ClassMemberViewModel> SelectedConstructors { get; set; }
        public ObservableCollection<ClassMemberViewModel> SelectedProperties { get; set; }

        public bool IsSelected
        {
            get => GetFromStore(() => this.IsSelected);
            set => SetToStore(() => this.IsSelected, value);
        }

        public string ClassName
        {
            get => GetFromStore(() => this.ClassName);
            set => SetToStore(() => this.ClassName, value);
        }
    }
}
