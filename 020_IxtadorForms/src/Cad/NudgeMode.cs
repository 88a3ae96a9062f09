/*
 * Chooses whether nudge steps count in real units or pixels.
 */
namespace Ixtador.Forms.Cad
{
    public enum NudgeMode
    {
        Real,
        Pixel
    }
}
