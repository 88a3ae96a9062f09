namespace Ixtador.Sectioning
{
    /// <summary>
    /// Messages of the grid optimizer's exceptions.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Begins the message for a shape type the optimizer cannot take; the type name follows.
        /// </summary>
        internal static string ERROR_UNKNOWN
        {
            get { return "The grid optimizer cannot section a shape of type "; }
        }

        /// <summary>
        /// A point of a polyline is not on the grid's rows and columns.
        /// </summary>
        internal static string ERROR_INDEX_OUT_OF_BOUNDS
        {
            get { return "A polyline point is not on the grid."; }
        }
    }
}
