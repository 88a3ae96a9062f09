namespace A
{
    using System.Linq;
    using ScanMaster.AutoBuild;
    using ScanMaster.Data.Image3D;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// The project tree's group of the project's 3D models: selected when every model is.
    /// </summary>
    internal class GOJ : PropertyStoreViewModelBase
    {
        public GOJ(SyncedCollection<Model3D, JSJ> model3DVMCollection)
        {
            Model3DVMCollection = model3DVMCollection;
        }

        public SyncedCollection<Model3D, JSJ> Model3DVMCollection { get; private set; }

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        /// <summary>
        /// A model's selection changed: the group is selected when every model is.
        /// </summary>
        public void WE()
        {
            IsSelected = Model3DVMCollection.Count > 0 && Model3DVMCollection.All(model => model.IsSelected);
        }
    }
}
