/*
 * Three-member enum, numbered zero to two in declaration order.
 */
namespace A
{
    internal enum OrientationKind
    {
        Value0,
        Value1,
        Value2
    }
}
