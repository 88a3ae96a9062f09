/*
 * A named parameter whose name, value and description are serialized as XML attributes.
 * HardwareProfile.BaseScript emits each one as a Name.Value line, and HardwareProfile.Copy
 * deep-copies it through Clone.
 */
using System.Xml.Serialization;

namespace ScanMasterDesigner.Framework.Hardware
{
    public class Parameter
    {
        #region Properties

        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        #endregion

        #region Cloning and Copy

        internal Parameter Clone()
        {
            Parameter newParameter = new Parameter();
            newParameter.Copy(this);
            return newParameter;
        }

        internal void Copy(Parameter parameter)
        {
            this.Name = parameter.Name;
            this.Value = parameter.Value;
            this.Description = parameter.Description;
        }

        #endregion
    }
}
