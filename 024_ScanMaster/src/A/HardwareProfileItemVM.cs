namespace A
{
    using ScanMasterDesigner.Framework.Hardware;

    /// <summary>
    /// A hardware profile a project uses (its identity's name), with the profile the application
    /// holds under that name: a node of the project tree, selected and deleted as the editors are.
    /// </summary>
    internal class HardwareProfileItemVM : EditorVMBase
    {
        public HardwareProfileItemVM(HardwareProfileIdentity identity, HardwareProfile profile, IScanProjectContext scanProjectServices)
            : base(scanProjectServices)
        {
            HardwareProfileIdentity = identity;
            Name = identity.Name;
            HardwareProfileVM = new HardwareProfileItem(profile);
        }

        public HardwareProfileIdentity HardwareProfileIdentity { get; }

        public HardwareProfileItem HardwareProfileVM { get; }

        public override EditorKind EditorType
        {
            get { return EditorKind.D; }
        }

        public override bool CodeViewSelected
        {
            get { return false; }
            set { }
        }

        public override void OnActivated()
        {
        }

        /// <summary>
        /// The profile no longer is one the project uses.
        /// </summary>
        public override void DeleteEditor()
        {
            ScanProjectVM.ScanProject.Hardware.Remove(HardwareProfileIdentity);
            ScanProjectVM.ProjectEditorDirty = true;
        }

        protected override void RenameEditor()
        {
        }

        /// <summary>
        /// A hardware profile takes no editor command.
        /// </summary>
        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            return false;
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
        }

        /// <summary>
        /// The profile itself.
        /// </summary>
        internal class HardwareProfileItem
        {
            public HardwareProfileItem(HardwareProfile hardwareProfile)
            {
                HardwareProfile = hardwareProfile;
            }

            public HardwareProfile HardwareProfile { get; }
        }
    }
}
