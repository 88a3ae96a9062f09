using System.Globalization;
using System.Text;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using Ixtador.Framework.Serialize;

namespace ScanMasterDesigner.Framework.Hardware
{
    /// <summary>
    /// The root element name is how LoadHardwareProfile tells a general profile from an XY table
    /// one, so it must stay in step with the "General" case there.
    /// </summary>
    [XmlRoot("General")]
    public class HardwareProfile
    {
        #region Properties

        //This is the file where this profile was loaded from
        [XmlIgnore]
        public string FileName { get; set; }

        //Name of the hardware profile
        [XmlAttribute]
        public string Name { get; set; }

        //Description of the hardware
        public string Description { get; set; }

        //The various scripts for this hardware profile
        [XmlArrayItem("Script")]
        public Collection<HardwareScript> Scripts { get; private set; }

        //The various parameters for this hardware profile
        [XmlArrayItem("Parameter")]
        public Collection<Parameter> Parameters { get; private set; }

        //This is the type of the hardware profile.
        virtual public HardwareType HardwareType
        {
            get
            {
                // Subclasses override this, and both saving and loading branch on it, so each new
                // type needs a case in SaveHardwareProfile and a root name in LoadHardwareProfile.
                return HardwareType.General;
            }
        }

        //Used for displaying the type in a combo box
        [XmlIgnore]
        public string HardwareTypeDisplayName
        {
            get
            {
                switch (HardwareType)
                {
                    case HardwareType.General:
                        return ScanMaster.Data.LocalizingResources.HardwareType_General;
                    case HardwareType.XYTable:
                        return ScanMaster.Data.LocalizingResources.HardwareType_XYTable;
                    default:
                        // Types without a localized name show as an empty entry.
                        return string.Empty;
                }
            }
        }

        //Base script for this profile
        [XmlIgnore]
        public string BaseScript
        {
            get
            {
                StringBuilder baseScript = new StringBuilder();

                //The namespace of ClassName is the Name of the profile. This will allow all members
                //of a hardware profile to access the profile just by saying it's name. No need to
                //reference the class name.
                baseScript.AppendFormat(CultureInfo.InvariantCulture, "{0} = {{}}\r\n", Name);

                // Example: Name "Table" with one parameter Speed=10 gives the lines Table = {} and
                // Table.Speed = "10". Values are always quoted, so scripts receive every parameter
                // as a string.
                if (Parameters != null)
                {
                    foreach (Parameter p in Parameters)
                    {
                        baseScript.AppendFormat(CultureInfo.InvariantCulture, "{0}.{1} = \"{2}\"\r\n",
                            Name, p.Name, p.Value);
                    }
                }
                return baseScript.ToString();
            }
        }

        #endregion

        #region Saving and Loading

        //Save a profile to a file.
        public static void SaveHardwareProfile(HardwareProfile hardwareProfile, string file)
        {
            XmlTextWriter xmlWriter = new XmlTextWriter(file, null);

            xmlWriter.Indentation = 1;
            xmlWriter.IndentChar = '\t';
            xmlWriter.Formatting = Formatting.Indented;

            // A type with no case here writes nothing, and the file is still closed, leaving it
            // empty.
            switch (hardwareProfile.HardwareType)
            {
                case HardwareType.General:
                    FastXmlSerializer.Serialize(xmlWriter, hardwareProfile);
                    break;
                case HardwareType.XYTable:
                    // The cast makes the serializer see the subclass, so the XY table fields and
                    // the "XYTable" root are written.
                    XYTableProfile XYProfile = (XYTableProfile)hardwareProfile;
                    FastXmlSerializer.Serialize(xmlWriter, XYProfile);
                    break;
            }

            xmlWriter.Close();
        }

        //Load a profile from a file
        public static HardwareProfile LoadHardwareProfile(string file)
        {
            HardwareProfile hardwareProfile = null;
            // This first pass reads only as far as the first element to learn the root name.
            // Resolving external resources is turned off on both readers.
            XmlTextReader xmlReader = new XmlTextReader(file);
            xmlReader.XmlResolver = null;

            //First read the root attribute to determine the type of profile...
            string root = string.Empty;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    root = xmlReader.Name;
                    break;
                }
            }
            xmlReader.Close();

            //Next read the file content with the appropriate reader.
            xmlReader = new XmlTextReader(file);
            xmlReader.XmlResolver = null;
            switch (root)
            {
                case "General":
                    hardwareProfile = LoadHardwareProfile(xmlReader);
                    break;
                case "XYTable":
                    hardwareProfile = LoadXYTableProfile(xmlReader);
                    break;
            }

            // An unknown root name leaves hardwareProfile null, so this line throws
            // NullReferenceException.
            hardwareProfile.FileName = file;
            xmlReader.Close();
            return hardwareProfile;
        }

        //Load standard hardware profile
        private static HardwareProfile LoadHardwareProfile(XmlTextReader xmlReader)
        {
            return FastXmlSerializer.Deserialize<HardwareProfile>(xmlReader);
        }

        //Load XY Table profile
        private static HardwareProfile LoadXYTableProfile(XmlTextReader xmlReader)
        {
            return FastXmlSerializer.Deserialize<XYTableProfile>(xmlReader);
        }

        #endregion

        public HardwareProfile()
        {
            // Both collections start out non-null, so Copy can enumerate them without a null
            // check.
            this.Scripts = new Collection<HardwareScript>();
            this.Parameters = new Collection<Parameter>();
        }

        #region Cloning and Copy

        //Create a deep copy of this hardware profile.
        virtual public HardwareProfile Clone()
        {
            HardwareProfile newProfile = new HardwareProfile();
            newProfile.Copy(this);
            return newProfile;
        }

        virtual public void Copy(HardwareProfile profile)
        {
            // FileName is copied too, so a clone still points at the source file.
            this.FileName = profile.FileName;
            this.Name = profile.Name;
            this.Description = profile.Description;

            //Deep copy collections.
            this.Scripts = new Collection<HardwareScript>();
            foreach (HardwareScript hardwareScript in profile.Scripts)
            {
                this.Scripts.Add(hardwareScript.Clone());
            }

            this.Parameters = new Collection<Parameter>();
            foreach (Parameter parameter in profile.Parameters)
            {
                this.Parameters.Add(parameter.Clone());
            }
       
        }

        #endregion
    }
}
