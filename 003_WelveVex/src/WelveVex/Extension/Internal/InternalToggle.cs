/*
 * Internal two-state enum with explicit values: Off is 0 and On is 1.
 */
namespace WelveVex.Extension.Internal
{
    internal enum InternalToggle
    {
        Off = 0,
        On = 1,
    }
}
