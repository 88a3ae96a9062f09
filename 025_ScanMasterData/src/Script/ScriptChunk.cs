namespace ScanMaster.Data.Script
{
    using System.IO;
    using System.Text;

    using Ixtador.Framework.Serialize;

    /// <summary>
    /// Represents script with a name part of the project collection
    /// </summary>
    public class ScriptChunk :  IBinarySerializable
    {
        #region Constructors

        /// <summary>
        /// DEfault contructor
        /// </summary>
        public ScriptChunk()
        {
            // New scripts are marking-enabled by default, which also holds for data older than
            // 20.11.
            IsMarkingEnabledScript = true;
        }

        /// <summary>
        /// Creates a script in certian format of type
        /// </summary>
        /// <param name="name">Name of the script</param>
        /// <param name="script">Value of the script</param>
        public ScriptChunk(string name, string script)
        {
            this.Name = name;
            this.Script = script;
            this.IsMarkingEnabledScript = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets script 
        /// </summary>
        public string Script { get; set; }

        /// <summary>
        /// Gets or sets the name of the script
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value representing if this script is can be enabled.
        /// </summary>
        public bool IsMarkingEnabledScript { get; set; }

        #endregion Properties

        #region IBinarySerializable Methods

        public void Serialize(BinaryWriter writer)
        {
            // Stored as UTF-16 bytes with an int byte-length prefix; a null Name or Script makes
            // GetBytes throw.
            byte[] sizeName = Encoding.Unicode.GetBytes(Name);
            writer.Write(sizeName.Length);
            writer.Write(sizeName);

            byte[] sizeData = Encoding.Unicode.GetBytes(Script);
            writer.Write(sizeData.Length);
            writer.Write(sizeData);

            writer.Write(this.IsMarkingEnabledScript);
        }

        public void Deserialize(BinaryReader reader)
        {
            int sizeName = reader.ReadInt32();
            // A zero or negative length is read as empty text, so an empty string and a null one
            // load the same.
            if (sizeName > 0)
            {
                byte[] buffer = reader.ReadBytes(sizeName);
                Name = Encoding.Unicode.GetString(buffer);
            }
            else
            {
                Name = string.Empty;
            }

            int sizeData = reader.ReadInt32();
            if (sizeData > 0)
            {
                byte[] buffer = reader.ReadBytes(sizeData);
                Script = Encoding.Unicode.GetString(buffer);
            }
            else
            {
                Script = string.Empty;
            }

            // Uses the version stored by the versioned overload; the parameterless call leaves it
            // at 0 and skips the flag.
            if (deserializeVersion >= 20.11f)
            {
                this.IsMarkingEnabledScript = reader.ReadBoolean();
            }
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            this.Serialize(writer);
        }

        /// <summary>
        /// Set before the inner Deserialize runs because that overload has no version parameter.
        /// </summary>
        private float deserializeVersion;
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.deserializeVersion = deserializeVersion;
            this.Deserialize(reader);
        }
        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Clone of ScriptChunk</returns>
        public ScriptChunk Clone()
        {
            return new ScriptChunk
            {
                Name = Name, 
                Script = Script,
                IsMarkingEnabledScript = this.IsMarkingEnabledScript
            };
        }
    }
}
