namespace A
{
    /// <summary>
    /// The owner of the query editors: it gives the next free query name (IQueryNameProvider) and
    /// PE tells whether a query of that name already exists.
    /// </summary>
    internal interface IQueryEditorOwner : IQueryNameProvider
    {
        bool PE(string name);
    }
}
