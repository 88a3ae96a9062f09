/*
 * Three-member enum whose values follow declaration order, zero to two.
 */
namespace A
{
    using WelveVex.ScanDevice;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;

    internal enum PositionKind
    {
        Value0,
        Value1,
        Value2
    }
}
