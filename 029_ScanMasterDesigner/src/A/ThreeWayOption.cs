/*
 * Defines three choices with implicit values 0, 1 and 2, so First is the default.
 */
namespace A
{
    enum ThreeWayOption
    {
        First, Second, Third
    }
}
