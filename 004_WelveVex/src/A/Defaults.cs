/*
 * Holds a fixed float of 31, also exposed through a read-only property.
 */
namespace A
{
    internal static class Defaults
    {
        public const float DefaultValue = 31f;

        public static float Value => DefaultValue;
    }
}
