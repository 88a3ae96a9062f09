namespace A
{
    using ScanMaster.Data.Image3D.SurfaceMarking;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// The tree of a surface marking process that its editor shows: the process by name, under it
    /// its images (SurfaceMarkingImageVM), each with its shapes.
    /// </summary>
    internal class SurfaceMarkingProcessTreeVM : ViewModelBase
    {
        private readonly ISurfaceMarkingModelGroup group;

        public SurfaceMarkingProcessTreeVM(ISurfaceMarkingModelGroup group)
        {
            this.group = group;
        }

        public string Name => group.Name;

        public SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM> Items => group.SurfaceMarkingModelDataCollection;
    }
}
