namespace Ixtador.Conversion.Files.Readers
{
    using System;

    /// <summary>
    /// The exception a reader throws when a file cannot be read as its format.
    /// </summary>
    [Serializable]
    public class FileReadingException : Exception
    {
        public FileReadingException()
        {
        }

        public FileReadingException(string message)
            : base(message)
        {
        }

        public FileReadingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
