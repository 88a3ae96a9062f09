namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Hands out the paged streams that shapes are serialized into when a single memory block
    /// would be too small. A stream is handed back once its data has been read.
    /// </summary>
    public static class PagedMemoryStreamPool
    {
        public static PagedMemoryStream GetExtendedStreamInstance()
        {
            return new PagedMemoryStream();
        }

        /// <summary>
        /// A returned stream is not handed out again: its pages are released with it.
        /// </summary>
        public static void Return(PagedMemoryStream stream)
        {
            stream.Dispose();
        }
    }
}
