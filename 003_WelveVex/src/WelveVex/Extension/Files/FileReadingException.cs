namespace WelveVex.Extension.Files
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Provides the exception that is risen trying to read an Ixtador file.
    /// </summary>
    /// <external_tags>
    /// <tag name="pg">Classes</tag>
    /// </external_tags>
    [Serializable]
    public class FileReadingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileReadingException"/> class.
        /// </summary>
        public FileReadingException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileReadingException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FileReadingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileReadingException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public FileReadingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileReadingException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected FileReadingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The override exists only to carry the link demand for the serialization formatter
            // permission. The class adds no fields, so the base data is all there is to serialize.
            // A derived class that adds state must write it here and read it back in the
            // serialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
