namespace Ixtador.Framework.Barcode
{
    /// <summary>
    /// The symbol sizes of a SEMI T7 barcode: the one rectangular Data Matrix size the standard
    /// allows, with its DataMatrixSize value.
    /// </summary>
    internal enum SEMI_T7_0516Size
    {
        S8x32 = 0x820
    }
}
