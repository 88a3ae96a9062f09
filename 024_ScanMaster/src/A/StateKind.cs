/*
 * Six state values numbered zero to five, named only by position.
 */
namespace A
{
    internal enum StateKind
    {

        First = 0,

        Second = 1,

        Third = 2,

        Fourth = 3,

        Fifth = 4,

        Sixth = 5,

    }
}
