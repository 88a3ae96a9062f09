namespace A
{
    /// <summary>
    /// The owner of the query editors: it gives the next free query name (IQueryNameProvider) and
    /// QueryNameExists tells whether a query of that name already exists.
    /// </summary>
    internal interface IQueryEditorOwner : IQueryNameProvider
    {
        bool QueryNameExists(string name);
    }
}
