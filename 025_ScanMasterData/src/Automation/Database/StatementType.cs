namespace ScanMaster.Data.Automation.Database
{
    /// <summary>
    /// Kind of SQL statement. It is saved as an int, so the member order must stay fixed.
    /// </summary>
    public enum StatementType
    {
        SelectStatement,
        InsertStatement,
        UpdateStatement,
        DeleteStatement,
        // The names the designer's query generator uses for the same kinds.
        Select = SelectStatement,
        Insert = InsertStatement,
        Update = UpdateStatement,
        Delete = DeleteStatement
    }
}
