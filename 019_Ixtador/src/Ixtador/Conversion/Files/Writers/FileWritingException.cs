namespace Ixtador.Conversion.Files.Writers
{
    using System;

    /// <summary>
    /// The exception a writer throws when shapes cannot be written.
    /// </summary>
    [Serializable]
    public class FileWritingException : Exception
    {
        public FileWritingException()
        {
        }

        public FileWritingException(string message)
            : base(message)
        {
        }

        public FileWritingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
