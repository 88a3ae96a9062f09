namespace ScanMaster.Common
{
    /// <summary>
    /// What the tray script (A.TrayMarkingHelper) does with a serial variable at a cell: step it (the cells of
    /// StepAll are written as the update criteria) or increment it.
    /// </summary>
    internal enum TraySerialUpdateOperation
    {
        StepAll,
        IncrementAll
    }
}
