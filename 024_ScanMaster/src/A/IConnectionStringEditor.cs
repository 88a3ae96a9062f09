namespace A
{
    /// <summary>
    /// An editor of a database connection string for one provider (OdbcConnectionEditor), hosted by the
    /// connection dialog: ConnectionString is the string it builds, EditorControl the control shown in the dialog.
    /// </summary>
    internal interface IConnectionStringEditor
    {
        string ConnectionString { get; }

        System.Windows.Forms.UserControl EditorControl { get; }
    }
}
