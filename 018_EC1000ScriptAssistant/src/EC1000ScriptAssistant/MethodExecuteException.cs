/*
 * Exception that script method handlers throw when a call cannot run, for example when
 * ShowMessageBox receives fewer than two arguments. It follows the standard serializable exception
 * pattern, with four constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace EC1000ScriptAssistant
{
    [Serializable]
    public class MethodExecuteException : Exception
    {
        public MethodExecuteException()
        {
        }

        public MethodExecuteException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Used when a serialized instance is rebuilt.
        /// </summary>
        protected MethodExecuteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        public MethodExecuteException(string message, Exception exception) : base(message, exception)
        {

        }
    }   
}
