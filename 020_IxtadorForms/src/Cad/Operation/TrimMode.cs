/*
 * Selects either normal trimming or fence trimming for the trim operation.
 */
namespace Ixtador.Forms.Cad.Operation
{
    public enum TrimMode
    {
        Normal,
        Fence
    }
}
