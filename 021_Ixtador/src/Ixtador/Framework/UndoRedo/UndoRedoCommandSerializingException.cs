namespace Ixtador.Framework.UndoRedo
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Exception implements ISerializable, so the formatter keeps only what GetObjectData writes.
    /// The override and the protected constructor carry actionName across.
    /// </summary>
    [Serializable]
    public class UndoRedoCommandSerializingException : Exception
    {
        #region Data Members

        /// <summary>
        /// Stores the external technical name of the action.
        /// </summary>
        private string actionName;

        #endregion

        #region CTR'S

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UndoRedoCommandSerializingException()
        {
        }

        /// <summary>
        /// Creates a new instance of Undo/Redo exception.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public UndoRedoCommandSerializingException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of Undo/Redo exception.
        /// </summary>
        /// <param name="message">The message about the encapsulated exception.</param>
        /// <param name="innerException">The encapsulated exception.</param>
        public UndoRedoCommandSerializingException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance of Undo/Redo exception.
        /// </summary>
        /// <param name="message">The message about the encapsulated exception.</param>
        /// <param name="innerException">The encapsulated exception.</param>
        /// <param name="actionName">The technical name of the action.</param>
        public UndoRedoCommandSerializingException(string message, Exception innerException,
                                                   string actionName) : base(message, innerException)
        {
            // Only this constructor sets the name. The others leave it null.
            this.actionName = actionName;
        }

        /// <summary>
        /// Creates a new instance of Undo/Redo exception.
        /// </summary>
        /// <param name="info">Holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">Contains contextual information about the source or destination.</param>
        protected UndoRedoCommandSerializingException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The key must match the one written in GetObjectData. GetString throws a
            // SerializationException if the stream has no "actionName" entry, so data written
            // without it cannot be read back.
            this.actionName = info.GetString("actionName");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the action's technical name.
        /// </summary>
        public string ActionName
        {
            get
            {
                // This can be null.
                return this.actionName;
            }
        }

        #endregion

        #region [ ISerializable ]

        /// <summary>
        /// When overridden in a derived class, sets the SerializationInfo 
        /// with information about the exception.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This must run first to keep the message, inner exception and stack trace.
            base.GetObjectData(info, context);
            // The key must match the one the deserializing constructor reads. A null name is
            // stored and read back as null.
            info.AddValue("actionName", this.actionName);
        }
        #endregion
    }
}
