/*
 * Lists mirror axes and flips, from the coordinate axes and sides to lines the user selects.
 */
namespace Ixtador.Forms.Cad.Operation
{
    public enum MirroringType
    {
        OnXAxis,
        OnYAxis,
        OnLeft,
        OnRight,
        OnTop,
        OnBottom,
        OnSelectedLine,
        OnTwoEndsOfLine,
        FlipHorizontal,
        FlipVertical
    }
}
