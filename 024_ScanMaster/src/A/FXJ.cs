namespace A
{
    using ScanMasterDesigner.Framework.Hardware;

    /// <summary>
    /// A hardware profile a project uses (its identity's name), with the profile the application
    /// holds under that name.
    /// </summary>
    internal class FXJ
    {
        public FXJ(HardwareProfileIdentity identity, HardwareProfile profile)
        {
            Name = identity.Name;
            HardwareProfileVM = new HardwareProfileItem(profile);
        }

        public string Name { get; }

        public HardwareProfileItem HardwareProfileVM { get; }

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
