namespace A
{
    using ScanMaster.ViewModel;

    /// <summary>
    /// The selection the project tree holds over a project's editors, as the image editors use it:
    /// clearing it, and holding back the composite image's selection while several change.
    /// </summary>
    internal class ScanProjectTreeVM
    {
        private readonly QPJ project;

        public ScanProjectTreeVM(QPJ project)
        {
            this.project = project;
        }

        /// <summary>
        /// While set, an image's selection does not update the composite image's.
        /// </summary>
        public bool SuppressParentPropertyUpdate { get; set; }

        /// <summary>
        /// Deselects every editor of the project.
        /// </summary>
        public void SelectNone()
        {
            SuppressParentPropertyUpdate = true;
            foreach (XNJ editor in project.exk())
            {
                editor.IsSelected = false;
            }
            SuppressParentPropertyUpdate = false;
            project.CompositeImageVM.UpdateIsSelected();
        }
    }
}
