/*
 * Six-member enum, Value0 to Value5, numbered by declaration order.
 */
namespace A
{
    internal enum ViewMode
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5
    }
}
