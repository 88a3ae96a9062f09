/*
 * Three-value enum whose name hides the imported InteropServices LayoutKind within namespace A.
 */
using System.Runtime.InteropServices;


namespace A
{
    internal enum LayoutKind
    {
        Value0,
        Value1,
        Value2
    }
}
