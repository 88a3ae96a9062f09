/*
 * Two directions for placing text along a path; StartToEnd is zero, the enum's default.
 */
namespace Ixtador.Framework.Util
{
    public enum PathTextDirection
    {
        StartToEnd,
        EndToStart
    }
}
