namespace A
{
    /// <summary>
    /// An editor of a database connection string for one provider (DOK), hosted by the
    /// connection dialog: A is the connection string it builds, B the control shown in the dialog.
    /// </summary>
    internal interface BOK
    {
        string A { get; }

        System.Windows.Forms.UserControl B { get; }
    }
}
