/*
 * Holds a named script whose name is serialized as an XML attribute and whose code is the element
 * text. HardwareProfile.Copy deep-copies its scripts through Clone.
 */
using System.Xml.Serialization;

namespace ScanMasterDesigner.Framework.Hardware
{
    public class HardwareScript
    {
        #region Properties

        //Name of the script
        [XmlAttribute]
        public string Name { get; set; }

        //The .lua code for the script
        [XmlText]
        public string Script { get; set; }

        #endregion

        #region Cloning and Copy

        internal HardwareScript Clone()
        {
            HardwareScript newHardwareScript = new HardwareScript();
            newHardwareScript.Copy(this);
            return newHardwareScript;
        }

        /// <summary>
        /// Both values are immutable strings, so copying the references makes an independent copy.
        /// </summary>
        internal void Copy(HardwareScript hardwareScript)
        {
            this.Name = hardwareScript.Name;
            this.Script = hardwareScript.Script;
        }

        #endregion

    }
}
