namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// The scope lock the text manipulator takes before it measures the character box points.
    /// </summary>
    internal static class CommonOperation
    {
        /// <summary>
        /// Nothing releases the lock and the manipulators run on the caller's thread, so there is
        /// nothing to hold.
        /// </summary>
        public static void ScopeLock()
        {
        }
    }
}
