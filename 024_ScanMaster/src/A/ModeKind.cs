/*
 * Five mode values numbered zero to four, named only by position.
 */
namespace A
{
    internal enum ModeKind
    {

        First = 0,

        Second = 1,

        Third = 2,

        Fourth = 3,

        Fifth = 4,

    }
}
