namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Index values of the sequence editor's layer and shape lists.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// No layer or shape is selected.
        /// </summary>
        public const int NONE = -1;

        /// <summary>
        /// The index of a list's first item.
        /// </summary>
        public const int FIRST_ITEM = 0;
    }
}
