/*
 * Base for wire messages. Each message draws a random id when it is constructed, and
 * DeserializeMessage reads an int32 id and an int32 type, then lets the matching subclass read its
 * body.
 */
using System;
using System.IO;

namespace EC1000ScriptAssistant
{
    public abstract class MessageBase
    {
        private static readonly System.Random idRandom = new System.Random();

        private int messageId;

        public int MessageId { get => messageId; set => messageId = value; }

        public abstract MessageType MessageType
        {
            get;
        }

        public abstract void Deserialize(BinaryReader reader);
        public abstract void Serialize(BinaryWriter writer);

        protected MessageBase()
        {
            // System.Random is not thread-safe, so the shared instance is locked while an id is
            // drawn.
            lock (idRandom)
            {
                this.messageId = idRandom.Next();
            }
        }

        public static MessageBase DeserializeMessage(BinaryReader binaryReader)
        {
            MessageBase message = null;
            
            var messageId = binaryReader.ReadInt32();

            var messageType = (MessageType)binaryReader.ReadInt32();

            if (messageType == MessageType.MethodInvocation)
            {
                message = new MethodInvocationMessage();
                message.Deserialize(binaryReader);
            }
            else if (messageType == MessageType.MethodReturn)
            {
                message = new MethodReturnMessage();
                message.Deserialize(binaryReader);
            }

            // The id read from the stream replaces the random one that the constructor assigned.
            message.MessageId = messageId;

            return message;
        }
    }
}
