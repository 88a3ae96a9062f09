/*
 * An Exception subclass that adds no state of its own and offers the four standard constructors,
 * including the protected one used during deserialization; [Serializable] lets instances be
 * written out and rebuilt.
 */
using System;
using A;

namespace WelveVex.Extension.SMAPI.Files
{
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

        /// <summary>
        /// Runs when a serialized instance is rebuilt; the base Exception constructor restores its
        /// fields from info.
        /// </summary>
        protected FileReadingException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

/// <summary>
/// LinkDemand requires the immediate caller to hold the SerializationFormatter permission.
/// </summary>
[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand,
            Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            A.FXG.A(this,info,context);
        }
    }
}
