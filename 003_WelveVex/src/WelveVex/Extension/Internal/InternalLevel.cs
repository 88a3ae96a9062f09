/*
 * Internal enum of four levels, Level0 to Level3, with explicit values 0 to 3.
 */
namespace WelveVex.Extension.Internal
{
    internal enum InternalLevel
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
    }
}
