/*
 * Abstract base for serial-number variables. It holds a name and an integer id taken from
 * IdFactory, and writes the id and then the name as the first part of every subclass's binary
 * form. Subclasses supply VariableType, Clone and Copy, and use CopyVariable for the shared
 * fields.
 */
namespace ScanMaster.Data.SerialNumber
{
    using System.Linq;

    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Serialize;

    public abstract class Variable
    {
        #region Properties

        private int variableId;

        public abstract VariableType VariableType { get; }

        /// <summary>
        /// Variable Name
        /// </summary>
        public string VariableName { get; set; }

        public int VariableId
        {
            get
            {
                return this.variableId;
            }
        }

        #endregion

        #region Methods

        protected Variable()
        {
            // Each new instance gets a fresh id. Deserialize and CopyVariable can later overwrite
            // it.
            this.variableId = IdFactory.GetUniqueId();
            this.VariableName = string.Empty;
        }

        public abstract Variable Clone();

        /// <summary>
        /// Replaces the id with a new one from IdFactory, for example after a copy that kept the
        /// source's id.
        /// </summary>
        public virtual void RenewVariableId()
        {
            variableId = IdFactory.GetUniqueId();
        }

        /// <summary>
        /// Copy Common Variable Properties from source
        /// </summary>
        /// <param name="source">Source Variable</param>
        /// <param name="useSourceVariableId">Use Source VariableId</param>
        public void CopyVariable(Variable source, bool useSourceVariableId)
        {
            this.VariableName = source.VariableName;
            // When this is false, only the name is copied and this variable keeps its own id.
            if (useSourceVariableId)
            {
                this.variableId = source.VariableId;
            }
        }

        public abstract void Copy(Variable source, bool useSourceVariableId);
        #endregion Methods

        #region IBinaryserialize Methods

        public virtual void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // The order is id then name. Deserialize must read them in the same order, and
            // subclasses append their fields after these.
            writer.Write(this.variableId);
            SerializeHelper.SerializeStringAsBytes(writer, this.VariableName);
        }

        public virtual void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            this.variableId = reader.ReadInt32();
            this.VariableName = SerializeHelper.DeserializeStringAsBytes(reader);
        }

        #endregion
    }
}
