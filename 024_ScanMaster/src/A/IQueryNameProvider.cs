/*
 * Checks whether a query name is free and offers the next one.
 */
namespace A
{



    internal interface IQueryNameProvider
    {
        bool IsQueryNameAvailable(string name);

        string NextQueryName { get; }
    }

}
