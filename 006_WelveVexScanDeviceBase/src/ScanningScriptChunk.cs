using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A named script text exposed to COM, with two binary layouts:
    /// SerializeScriptChunk/Deserialize, and the aligned offset-table format in Serialize.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScanningScriptChunk
    {
        #region Fields

        private string script;

        private string name;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the script.
        /// </summary>
        /// <value>The script.</value>
        public string Script
        {
            get { return script; }
            set { script = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The script name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="ScanningScriptChunk"/> class.
        /// </summary>
        public ScanningScriptChunk()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanningScriptChunk"/> class.
        /// </summary>
        /// <param name="name">The script name.</param>
        /// <param name="script">The script.</param>
        public ScanningScriptChunk(string name, string script)
        {
            this.name = name;
            this.script = script;
        }

        /// <summary>
        /// Serializes the script chunk.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void SerializeScriptChunk(BinaryWriter writer)
        {
            byte[] bName = Encoding.Unicode.GetBytes(name);
            writer.Write(bName.Length);
            writer.Write(bName);

            if (!string.IsNullOrEmpty(script))
            {
                byte[] bScript = Encoding.Unicode.GetBytes(script);
                writer.Write(bScript.Length);
                writer.Write(bScript);
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Deserializes the specified script.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Deserialize(BinaryReader reader)
        {
            // A count of zero or less yields an empty string, matching the 0 that
            // SerializeScriptChunk writes for an empty script.
            int nameLength = reader.ReadInt32();
            if (nameLength <= 0)
            {
                name = string.Empty;
            }
            else
            {
                byte[] bName = reader.ReadBytes(nameLength);
                name = Encoding.Unicode.GetString(bName);
            }

            int scriptLength = reader.ReadInt32();
            if (scriptLength <= 0)
            {
                script = string.Empty;
            }
            else
            {
                byte[] bScript = reader.ReadBytes(scriptLength);
                script = Encoding.Unicode.GetString(bScript);
            }
        }

        /// <summary>
        /// Adds this script chunk in binary format to the writer.
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        public void Serialize(BinaryWriter writer)
        {
            MemoryStream stream = new MemoryStream();

            // a tempory binary writer including the down data to calculate each script length.
            BinaryWriter wx = new BinaryWriter(stream, System.Text.Encoding.ASCII);

            // remember the current position of the target stream, it is added to the offsets at the end.
            int initialPosition = (int)writer.BaseStream.Position;
            // moves forward two int of stream, which is the holds position of script length we needs to fix.
            wx.Write(0);
            wx.Write(0);

            int scriptNameStartPostion = (int)wx.BaseStream.Position;
            byte[] data = System.Text.Encoding.UTF8.GetBytes(name);
            wx.Write(data.Length);
            wx.Write(data);
            wx.Write((byte)0);
            // add aligning in order to reserve the consistency
            while (wx.BaseStream.Position % 4 != 0)
            {
                wx.Write((byte)0);
            }

            int scriptScriptStartPosition = (int)wx.BaseStream.Position;
            data = System.Text.Encoding.UTF8.GetBytes(script);
            wx.Write(data.Length);
            wx.Write(data);
            wx.Write((byte)0);
            // add aligning in order to reserve the consistency
            while (wx.BaseStream.Position % 4 != 0)
            {
                wx.Write((byte)0);
            }

            // write the offsets of name and script, relative to the target stream, into the two reserved ints.
            byte[] returnArray = stream.ToArray();
            // Overwrites the two placeholder ints at the start of the buffer, using the machine's
            // native byte order.
            Array.Copy(System.BitConverter.GetBytes(scriptNameStartPostion + initialPosition), 0, returnArray, 0, 4);
            Array.Copy(System.BitConverter.GetBytes(scriptScriptStartPosition + initialPosition), 0, returnArray, 4, 4);
            writer.Write(returnArray);
        }
        /// <summary>
        /// Check Whether Name and Script Has Values and is seriazable
        /// </summary>
        /// <returns>Return False if either Name or Script has empty values else True</returns>
        public bool IsSerializable()
        {
            if (!string.IsNullOrEmpty(this.name) && !string.IsNullOrEmpty(this.script))
            { return true; }
            else
            { return false; }
        }
        #endregion
    }
}
