namespace Ixtador.Framework
{
    /// <summary>
    /// Named truth values, as the rectangle manipulator writes them.
    /// </summary>
    public static class IxtadorBool
    {
        public const bool True = true;
        public const bool False = false;
    }
}
