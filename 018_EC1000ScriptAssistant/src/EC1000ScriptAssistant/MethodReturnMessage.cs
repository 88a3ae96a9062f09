/*
 * Reply to a method invocation, tied to the invoking message's id. Handlers append typed values
 * with the Add methods, which write a tag byte and a payload into an in-memory buffer and count
 * each value. Serialize then writes the invocation id, the count as one byte, and the buffered
 * bytes. Deserialize reads that layout back into the args array through
 * MessageHelper.DeserializeData. Dispose closes the buffer and its writer, so Add calls must come
 * before disposal.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EC1000ScriptAssistant
{
    internal class MethodReturnMessage : MessageBase, IDisposable
    {
        /// <summary>
        /// Id of the invocation this reply answers; Serialize writes it first.
        /// </summary>
        private int methodInvocationMessageId;
        /// <summary>
        /// Only Deserialize fills this array; the Add methods write to dataStream instead, so a
        /// built reply keeps the empty array that the constructor sets.
        /// </summary>
        private object[] args;
        private MemoryStream dataStream;
        private BinaryWriter dataWriter;
        /// <summary>
        /// Every Add method that writes a value increments this count.
        /// </summary>
        private int argCount;
        private bool isDisposed;

        /// <summary>
        /// Maps each item by its exact runtime type to an Add method. Items of any other type, such
        /// as double or sbyte, are skipped, and a null item throws on GetType.
        /// </summary>
        [Obsolete("Use new Add<Data Type>Arg() functions")]
        public Object[] Args 
        {
            set
            {
                foreach (var item in value)
                {
					if (item.GetType() == typeof(int))
					{
					    AddInt32Arg((int)item);	
                    }
                    else if (item.GetType() == typeof(bool))
                    {
                        AddBoolArg((bool)item);
                    }
                    else if (item.GetType() == typeof(float))
                    {
                        AddFloatArg((float)item);
                    }
                    else if (item.GetType() == typeof(string))
                    {
                        AddStringArg((string)item);
                    }
                    else if (item.GetType() == typeof(byte[]))
                    {
                        AddByteArrayArg((byte[])item);
                    }
                    else if (item.GetType() == typeof(uint))
                    {
                        AddUintArg((uint)item);
                    }
                    else if (item.GetType() == typeof(ushort))
                    {
                        AddUshortArg((ushort)item);
                    }
                    else if (item.GetType() == typeof(short))
                    {
                        AddShortArg((short)item);
                    }
                    else if (item.GetType() == typeof(long))
                    {
                        AddLongArg((long)item);
                    }
                }
            }
        }

        public void AddFloatArg(float value)
        {
            this.dataWriter.Write((byte)ArgDataType.Single);
            this.dataWriter.Write(value);
            ++this.argCount;
        }

        public void AddLongArg(long value)
        {
            this.dataWriter.Write((byte)ArgDataType.Int64);
            this.dataWriter.Write(value);
            ++this.argCount;
        }
        public void AddShortArg(short value)
        {
            this.dataWriter.Write((byte)ArgDataType.Int16);
            this.dataWriter.Write(value);
            ++this.argCount;
        }

        public void AddUshortArg(ushort value)
        {
            this.dataWriter.Write((byte)ArgDataType.UInt16);
            this.dataWriter.Write(value);
            ++this.argCount;
        }
        public void AddUintArg(uint value)
        {
            this.dataWriter.Write((byte)ArgDataType.UInt32);
            this.dataWriter.Write(value);
            ++this.argCount;
        }


        public void AddByteArrayArg(byte[] value)
        {
            this.dataWriter.Write((byte)ArgDataType.ByteArray);
            // The cast changes nothing. The layout is the tag, an int32 length, then the bytes.
            var arr = (byte[])value;
            this.dataWriter.Write(arr.Length);
            this.dataWriter.Write(arr);
            ++this.argCount;
        }
        public void AddStringArg(string value)
        {
            this.dataWriter.Write((byte)ArgDataType.String);

            // Flag byte 1 marks null, with no length or text after it; flag 0 is followed by the
            // length-prefixed UTF-16 text.
            if (value == null)
            {
                this.dataWriter.Write((byte)1);
            }
            else
            {
                this.dataWriter.Write((byte)0);
                MessageHelper.SerializeString(value, this.dataWriter);
            }

            ++this.argCount;
        }
        public void AddDoubleArg(double value)
        {
            this.dataWriter.Write((byte)ArgDataType.Double);
            this.dataWriter.Write(value);
            ++this.argCount;
        }

        public void AddBoolArg(bool value)
        {
            byte num = value ? (byte)1 : (byte)0;

            this.dataWriter.Write((byte)ArgDataType.Boolean);
            this.dataWriter.Write(num);
            ++this.argCount;
        }

        public void AddInt32Arg(int value)
        {
            this.dataWriter.Write((byte)ArgDataType.Int32);
            this.dataWriter.Write(value);
            ++this.argCount;
        }

        private void AddSbyteArg(sbyte value)
        {
            this.dataWriter.Write((byte)ArgDataType.Int8);
            this.dataWriter.Write(value);
            ++this.argCount;
        }

        private void AddByteArg(byte value)
        {
            this.dataWriter.Write((byte)ArgDataType.UInt8);
            this.dataWriter.Write(value);
            ++this.argCount;
        }
        

        private void AddUlongArg(ulong value)
        {
            this.dataWriter.Write((byte)ArgDataType.UInt64);
            this.dataWriter.Write(value);
            ++this.argCount;
        }
        

        /// <summary>
        /// Writes only the DBNull tag, with no payload; DeserializeData returns null for it without
        /// reading more.
        /// </summary>
        private void AddNullDataSet()
        {
            this.dataWriter.Write((byte)ArgDataType.DBNull);
            ++this.argCount;
        }

        

        /// <summary>
        /// Picks the Add method from the declared type rather than from result's runtime type, so
        /// result must be exactly that type or the unboxing cast throws. Array types and unlisted
        /// types such as char or decimal add nothing and leave the count unchanged.
        /// </summary>
        public void AddArg(Type type, object result)
        {
            if (type == typeof(int))
            {
                this.AddInt32Arg((int)result);
            }
            else if (type == typeof(sbyte))
            {
                this.AddSbyteArg((sbyte)result);
            }
            else if (type == typeof(byte))
            {
                this.AddByteArg((byte)result);
            }
            else if (type == typeof(bool))
            {
                this.AddBoolArg((bool)result);
            }
            else if (type == typeof(float))
            {
                this.AddFloatArg((float)result);
            }
            else if (type == typeof(double))
            {
                this.AddDoubleArg((double)result);
            }
            else if (type == typeof(string))
            {
                this.AddStringArg((string)result);
            }
            else if (type == typeof(byte[]) ||
                     type == typeof(char[]) ||
                     type == typeof(int[]) ||
                     type == typeof(float[]) ||
                     type == typeof(double[]) ||
                     type == typeof(string[]))
            {
                
            }
            else if (type == typeof(uint))
            {
                AddUintArg((uint)result);
            }
            else if (type == typeof(ushort))
            {
                AddUshortArg((ushort)result);
            }
            else if (type == typeof(short))
            {
                AddShortArg((short)result);
            }
            else if (type == typeof(long))
            {
                AddLongArg((long)result);
            }
            else if (type == typeof(ulong))
            {
                AddUlongArg((ulong)result);
            }
            else if (type == typeof(System.DBNull))
            {
                AddNullDataSet();
            }
        }

        /// <summary>
        /// DeserializeMessage uses this constructor before Deserialize fills the fields, so args
        /// stays null until then.
        /// </summary>
        public MethodReturnMessage()
        {
            this.dataStream = new MemoryStream();
            this.dataWriter = new BinaryWriter(this.dataStream);
        }

        public MethodReturnMessage(int methodInvocationMessageId)
        {
            this.dataStream = new MemoryStream();
            this.dataWriter = new BinaryWriter(this.dataStream);
            this.methodInvocationMessageId = methodInvocationMessageId;
            this.args = new Object[0];
        }

        public override MessageType MessageType
        {
            get
            {
                return MessageType.MethodReturn;
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            methodInvocationMessageId = reader.ReadInt32();

            // Reads a one-byte count, matching the single byte that Serialize writes.
            var argCount = reader.ReadByte();

            args = new object[argCount];

            for (int i = 0; i < argCount; i++)
            {
                var dataType = (ArgDataType)reader.ReadByte();

                args[i] = MessageHelper.DeserializeData(reader, dataType);
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.methodInvocationMessageId);
            writer.Write((byte)argCount);
            writer.Write(dataStream.ToArray());
        }

        /// <summary>
        /// Arg Count comes from args, so it shows the deserialized count, and 0 for a reply built
        /// with the Add methods.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "MessageId = {0}, MessageType = {1}, Method invocation message Id = {2}, Arg Count = {3}",
                                 MessageId,
                                 MessageType,
                                 methodInvocationMessageId,
                                 args.Length);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// isDisposed is set on every call, so a second Dispose does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    if (dataWriter != null)
                    {
                        dataWriter.Close();
                    }

                    if (dataStream != null)
                    {
                        dataStream.Close();
                    }
                }
            }

            isDisposed = true;
        }
    }
}
