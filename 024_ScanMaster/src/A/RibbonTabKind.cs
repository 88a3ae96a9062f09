/*
 * Fourteen ribbon tab kinds, Value0 to Value13, numbered in declaration order.
 */
namespace A
{

    internal enum RibbonTabKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5,
        Value6,
        Value7,
        Value8,
        Value9,
        Value10,
        Value11,
        Value12,
        Value13
    }
}
