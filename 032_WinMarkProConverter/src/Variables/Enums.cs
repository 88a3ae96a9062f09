/*
 * Declares an empty class named Enums, with no members.
 */
namespace WinMarkProConverter.Variables
{
    class Enums
    {
    }
}
