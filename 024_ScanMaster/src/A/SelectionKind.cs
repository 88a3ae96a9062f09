/*
 * Five-member enum with ordinal names, numbered zero to four.
 */
namespace A
{
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;

    internal enum SelectionKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4
    }
}
