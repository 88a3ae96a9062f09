/*
 * Five-member enum with ordinal names, numbered zero to four by default.
 */
namespace A
{
    using System.Windows.Forms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;

    internal enum ObjectKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4
    }
}
