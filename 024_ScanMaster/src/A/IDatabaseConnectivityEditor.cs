namespace A
{
    /// <summary>
    /// The database connectivity editor as the undo and redo of its property changes find it by
    /// its undo/redo id: the object it edits, and RefreshValues, which lets it take up the restored values.
    /// </summary>
    internal interface IDatabaseConnectivityEditor
    {
        ScanMaster.Data.Automation.Database.DatabaseConnectionAutomationObject DatabaseConnectionAutomationObject { get; }

        void RefreshValues();
    }
}
