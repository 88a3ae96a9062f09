namespace Ixtador.Framework
{
    /// <summary>
    /// Named numbers, as the rectangle manipulator writes them.
    /// </summary>
    public static class IxtadorNumber
    {
        public const int Int0 = 0;
        public const int Int1 = 1;
        public const float Float0 = 0f;
        public const float Float1 = 1f;
    }
}
