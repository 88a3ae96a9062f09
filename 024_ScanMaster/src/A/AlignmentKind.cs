/*
 * Three-member enum, Value0 to Value2, numbered zero to two by declaration order.
 */
namespace A
{
    internal enum AlignmentKind
    {
        Value0,
        Value1,
        Value2
    }
}
