/*
 * Holds a DLL automation object: the file path, a variable name, and the tree of namespaces,
 * classes and members selected from the DLL. Serialize writes the path, the name, a namespace
 * count and each namespace, and Deserialize reads them in that order. Clone makes its namespace
 * tree independent by writing the source namespaces to a memory stream and reading them back as
 * new objects.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.DllAutomation
{
    public class DllManipulationObject : AutomationBase
    {
        #region Private Members

        private string variableName;

        #endregion Private Members

        #region Public Properties

        public Collection<ClassNamespace> NamespaceList { get; private set; }

        public override string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

     
        public override AutomationObjectType AutomationObjectType
        {
            get
            {
                return AutomationObjectType.DllManipulation;
            }
        }

        public string FilePath { get; set; }

        #endregion Public Properties
        #region Constructors

        public DllManipulationObject()
        {
            NamespaceList = new Collection<ClassNamespace>();
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// The passed collection becomes NamespaceList itself, so any later change the caller makes
        /// to it shows up here.
        /// </summary>
        public void SetNamespaceList(ObservableCollection<ClassNamespace> namespaceList)
        {
            NamespaceList = namespaceList;
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, FilePath);
            SerializeHelper.SerializeStringAsBytes(writer, variableName);
            // Serialize the tree
            writer.Write(NamespaceList.Count);
            foreach (var  c in NamespaceList)
            {
                c.Serialize(writer);
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            FilePath = SerializeHelper.DeserializeStringAsBytes(reader);
            variableName = SerializeHelper.DeserializeStringAsBytes(reader);
            // Deserialize the tree
            int count = reader.ReadInt32();
            // Namespaces are appended to NamespaceList without clearing it, so this expects a
            // fresh object.
            for (int i = 0; i < count; i++)
            {
                var nsp = new ClassNamespace();
                nsp.Deserialize(reader);
                NamespaceList.Add(nsp);
            }
        }
        /// <summary>
        /// Path and variable name are copied; NamespaceList is copied namespace by namespace, so the
        /// clone has its own collection.
        /// </summary>
        public override AutomationBase Clone()
        {
            return new DllManipulationObject()
            {
                FilePath = this.FilePath,
                variableName = this.variableName,
                NamespaceList = CopyNamespaceList(this.NamespaceList)
            };
        }

        private static Collection<ClassNamespace> CopyNamespaceList(Collection<ClassNamespace> source)
        {
            var copy = new Collection<ClassNamespace>();
            // Round-trips the namespaces through ClassNamespace.Serialize and Deserialize, so the
            // copy holds exactly what those methods save. Example: two namespaces are written back
            // to back, then read twice from the start. An empty source gives an empty copy.
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                foreach (var nsp in source)
                {
                    nsp.Serialize(writer);
                }
                // Flush pushes any buffered bytes into the stream before it is rewound to position
                // 0 for reading.
                writer.Flush();
                stream.Position = 0;
                var reader = new BinaryReader(stream);
                // No count is stored in this stream, so the loop uses the source count to read
                // back as many namespaces as were written.
                for (int i = 0; i < source.Count; i++)
                {
                    var nsp = new ClassNamespace();
                    nsp.Deserialize(reader);
                    copy.Add(nsp);
                }
            }
            return copy;
        }
        #endregion Public Methods
    }
}
