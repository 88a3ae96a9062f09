/*
 * Four internal enums with ordinal-named members for item, shape operation, inserting and tool
 * kinds.
 */
namespace A
{
    using System.Drawing.Drawing2D;
    using WelveVex.ScanDevice;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;

    internal enum ItemKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5
    }

    internal enum ShapeOperation
    {
        Value0,
        Value1,
        Value2,
        Value3
    }

    internal enum InsertingType
    {
        None,
        /// <summary>
        /// InsertingType jumps from None (0) to 1001, written in hex 0x3e9 through 0x3f2;
        /// CustomInsertingType also starts its named modes at 1001.
        /// </summary>
        Value1001 = 0x3e9,
        Value1002 = 0x3ea,
        Value1003 = 0x3eb,
        Value1004 = 0x3ec,
        Value1005 = 0x3ed,
        Value1006 = 0x3ee,
        Value1007 = 0x3ef,
        Value1008 = 0x3f0,
        Value1009 = 0x3f1,
        Value1010 = 0x3f2
    }

    internal enum ToolKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5
    }
}
