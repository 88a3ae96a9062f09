namespace ScanMasterDesigner.Framework.Wizards
{
    /// <summary>
    /// Enum that describes which buttons that should be enabled
    /// </summary>
    [System.Flags]
    public enum WizardButtonTypes
    {
        /// <summary>
        /// Values are distinct bits so buttons combine with bitwise OR, for example Back | Next is
        /// 3.
        /// </summary>
        None = 0x00000000,
        Back = 0x00000001,
        Next = 0x00000002,
        Finish = 0x00000004,
        Cancel = 0x00000008
    }
}
