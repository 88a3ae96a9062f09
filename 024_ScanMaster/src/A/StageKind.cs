/*
 * Five-member enum, Value0 to Value4, numbered in declaration order.
 */
namespace A
{
    internal enum StageKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4
    }
}
