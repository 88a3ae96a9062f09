using System.IO;

namespace EC1000ScriptAssistant
{
    /// <summary>
    /// A call of a method of a script object: from the controller's script to a registered object,
    /// or an event from an object back to the script. Body layout: the target object id (Int32),
    /// the method name (null flag, length, UTF-16), the argument count (one byte), then that many
    /// tagged values, as in MethodReturnMessage.
    /// </summary>
    internal class MethodInvocationMessage : MessageBase
    {
        public int TargetObjectId { get; set; }

        public string MethodName { get; set; }

        public object[] Args { get; set; }

        public override MessageType MessageType
        {
            get
            {
                return MessageType.MethodInvocation;
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            TargetObjectId = reader.ReadInt32();
            MethodName = MessageHelper.DeserializeString(reader);

            var argCount = reader.ReadByte();

            Args = new object[argCount];

            for (int i = 0; i < argCount; i++)
            {
                var dataType = (ArgDataType)reader.ReadByte();

                Args[i] = MessageHelper.DeserializeData(reader, dataType);
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(TargetObjectId);
            writer.Write((byte)0);
            MessageHelper.SerializeString(MethodName, writer);
            writer.Write((byte)Args.Length);

            foreach (var arg in Args)
            {
                MessageHelper.SerializeArgData(writer, arg);
            }
        }
    }
}
