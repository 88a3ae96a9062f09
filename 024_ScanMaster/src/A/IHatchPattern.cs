/*
 * Read-only contract exposing a hatch fill as one pattern string.
 */
namespace A
{
    internal interface IHatchPattern
    {

        string Pattern { get; }

    }

}
