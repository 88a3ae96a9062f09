/*
 * Lists the ways a mirror command is carried out, including through a dialog.
 */
namespace Ixtador.Forms.Cad.Operation
{
    public enum MirrorStyle
    {
        OnXAxis,
        OnYAxis,
        OnGivenAxis,
        ByDialog,
        FlipHorizontal,
        FlipVertical,
    }
}
