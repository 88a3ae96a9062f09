/*
 * Holds camera and video settings for an ApplicationPreference parent and moves them to and from
 * XML. Each property setter stores its value, then reports the change to the parent through
 * OnApplicationPreferencesChanged, using the resource XML element name as the property name, so
 * one set of names keys both the file and the change events. SaveToXml appends a CameraPreferences
 * element with one child per setting. LoadFromXml builds a new instance, whose constructor applies
 * defaults, then overwrites each setting whose element it finds. A parent must be supplied before
 * any setter runs, because construction itself raises a change event.
 */
namespace ScanMasterDesigner.Framework
{
    using ScanMasterDesigner.Framework.Properties;
    using System.Xml;

    /// <summary>
    /// Settings that control the behavior of the camera.
    /// </summary>
    public class CameraPreferences
    {
        /// <summary>
        /// Parent that receives every change notification; it must not be null, because the
        /// constructor's LoadDefaults already calls through it.
        /// </summary>
        private ApplicationPreference applicationPreference;

        /// <summary>
        /// Settings without a default in LoadDefaults start at the CLR defaults: a null name, zero
        /// index and rectangle, and video hidden.
        /// </summary>
        private string cameraName;
        private float videoRefreshRate;
        private int cameraCapabilityIndex;
        private float videoBoundaryRectangleLowerLeftX;
        private float videoBoundaryRectangleLowerLeftY;
        private float videoBoundaryRectangleUpperRightX;
        private float videoBoundaryRectangleUpperRightY;
        private bool showVideo;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraPreferences" /> class.
        /// </summary>
        /// <param name="applicationPreference">Parent preference.</param>
        public CameraPreferences(ApplicationPreference applicationPreference)
        {
            this.applicationPreference = applicationPreference;

            // This runs through the VideoRefreshRate setter, so constructing an instance raises
            // one change event on the parent.
            this.LoadDefaults();
        }

        public string CameraName
        {
            get { return cameraName; }
            set
            {
                cameraName = value;
                // Every assignment notifies, even when the value is unchanged or null.
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_CameraName, cameraName);
            }
        }

        public float VideoRefreshRate
        {
            get { return videoRefreshRate; }
            set
            {
                videoRefreshRate = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_VideoRefreshRate, videoRefreshRate);
            }
        }

        public int CameraCapabilityIndex
        {
            get { return cameraCapabilityIndex; }
            set
            {
                cameraCapabilityIndex = value;
                // Stored as int, but LoadFromXml parses it with XmlConvert.ToInt16, so a file
                // value outside -32768 to 32767 throws OverflowException on load.
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_CameraCapabilityIndex, cameraCapabilityIndex);
            }
        }
        /// <summary>
        /// Gets or sets the video boundary rectangle lower left X value.
        /// </summary>
        public float VideoBoundaryRectangleLowerLeftX
        {
            get { return videoBoundaryRectangleLowerLeftX; }
            set
            {
                // The four corner values make up the video boundary rectangle; nothing here
                // requires lower-left to lie below or left of upper-right.
                videoBoundaryRectangleLowerLeftX = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_VideoBoundaryRectangleLowerLeftX, videoBoundaryRectangleLowerLeftX);
            }
        }

        /// <summary>
        /// Gets or sets the video boundary rectangle lower left Y value.
        /// </summary>
        public float VideoBoundaryRectangleLowerLeftY
        {
            get { return videoBoundaryRectangleLowerLeftY; }
            set
            {
                videoBoundaryRectangleLowerLeftY = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_VideoBoundaryRectangleLowerLeftY, videoBoundaryRectangleLowerLeftY);
            }
        }

        /// <summary>
        /// Gets or sets the video boundary rectangle upper right X value.
        /// </summary>
        public float VideoBoundaryRectangleUpperRightX
        {
            get { return videoBoundaryRectangleUpperRightX; }
            set
            {
                videoBoundaryRectangleUpperRightX = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_VideoBoundaryRectangleUpperRightX, videoBoundaryRectangleUpperRightX);
            }
        }

        /// <summary>
        /// Gets or sets the video boundary rectangle upper right Y value.
        /// </summary>
        public float VideoBoundaryRectangleUpperRightY
        {
            get { return videoBoundaryRectangleUpperRightY; }
            set
            {
                videoBoundaryRectangleUpperRightY = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_VideoBoundaryRectangleUpperRightY, videoBoundaryRectangleUpperRightY);
            }
        }

        /// <summary>
        /// LoadFromXml assigns the backing field directly, so a loaded value for this setting
        /// raises no change event.
        /// </summary>
        public bool ShowVideo
        {
            get { return showVideo; }
            set
            {
                showVideo = value;
                applicationPreference.OnApplicationPreferencesChanged(Resources.XmlElementName_ShowVideo, showVideo);
            }
        }

        /// <summary>
        /// Writes a single <value/> element to the current <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private static void WriteXmlElement(XmlDocument xmlDoc, XmlElement parentNode, string name, string value)
        {
            // The element is created by xmlDoc and appended under parentNode, so parentNode must
            // belong to that same document or AppendChild throws.
            XmlElement xmlElement = xmlDoc.CreateElement(name);
            xmlElement.InnerText = value;
            XmlNode node = parentNode.AppendChild(xmlElement);
        }

        /// <summary>
        /// Loads the defaults.
        /// </summary>
        public void LoadDefaults()
        {
            // Only the refresh rate gets a default, taken from the resources; it goes through the
            // setter and so notifies the parent.
            this.VideoRefreshRate = Resources.DefaultVideoRefreshRate;
        }


        /// <summary>
        /// Serializes the current object to the provided <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc">The <see cref="XmlDocument"/> the current object is serialized to.</param>
        /// <param name="editorPreferencesNode">The <see cref="XmlElement"/> this object
        /// should append its serialized values to.</param>
        public void SaveToXml(XmlDocument xmlDoc, XmlElement editorPreferencesNode)
        {
            // The wrapper name is a literal, unlike its children; LoadFromXml reads direct
            // children only, so it must be given this element as rootNode.
            XmlElement cameraPreferencesNode = xmlDoc.CreateElement("CameraPreferences");
            XmlNode geningPreferences = editorPreferencesNode.AppendChild(cameraPreferencesNode);

            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_CameraName, this.CameraName);
            // XmlConvert writes culture-independent text, so a decimal point stays a point on any
            // locale and values read back the same.
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_VideoRefreshRate, XmlConvert.ToString(this.VideoRefreshRate));
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_CameraCapabilityIndex, XmlConvert.ToString(this.CameraCapabilityIndex));

            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_VideoBoundaryRectangleLowerLeftX, XmlConvert.ToString(this.VideoBoundaryRectangleLowerLeftX));
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_VideoBoundaryRectangleLowerLeftY, XmlConvert.ToString(this.VideoBoundaryRectangleLowerLeftY));
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_VideoBoundaryRectangleUpperRightX, XmlConvert.ToString(this.VideoBoundaryRectangleUpperRightX));
            // The last two values are read from the fields rather than the properties; the getters
            // return the same fields, so the output is identical.
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_VideoBoundaryRectangleUpperRightY, XmlConvert.ToString(this.videoBoundaryRectangleUpperRightY));
            WriteXmlElement(xmlDoc, cameraPreferencesNode, Resources.XmlElementName_ShowVideo, XmlConvert.ToString(this.showVideo));
        }

        /// <summary>
        /// Creates a new <see cref="CameraPreferences"/> instance and deserializes the provided <paramref name="rootNode"/>
        /// in the new instance.
        /// </summary>
        /// <param name="rootNode">The <see cref="XmlNode"/> to deserialize from.</param>
        /// <returns>A new instance of <see cref="CameraPreferences"/>.</returns>
        public static CameraPreferences LoadFromXml(XmlNode rootNode, ApplicationPreference applicationPreference)
        {
            var result = new CameraPreferences(applicationPreference);

            // Only direct element children are examined. Comments, whitespace and unknown element
            // names are skipped, and a missing element leaves the constructor default in place.
            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                XmlNode childNode = rootNode.ChildNodes[i];

                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string keyName = childNode.Name;

                    // Names are compared with string ==, which is ordinal and case-sensitive.
                    if (keyName == Resources.XmlElementName_CameraName)
                    {
                        result.CameraName = childNode.InnerText;
                    }
                    else if (keyName == Resources.XmlElementName_VideoRefreshRate)
                    {
                        // XmlConvert.ToSingle throws FormatException on malformed text; nothing
                        // here catches it, so one bad value stops the whole load.
                        result.VideoRefreshRate = XmlConvert.ToSingle(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_CameraCapabilityIndex)
                    {
                        result.CameraCapabilityIndex = XmlConvert.ToInt16(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_VideoBoundaryRectangleLowerLeftX)
                    {
                        result.VideoBoundaryRectangleLowerLeftX = XmlConvert.ToSingle(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_VideoBoundaryRectangleLowerLeftY)
                    {
                        result.VideoBoundaryRectangleLowerLeftY = XmlConvert.ToSingle(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_VideoBoundaryRectangleUpperRightX)
                    {
                        result.VideoBoundaryRectangleUpperRightX = XmlConvert.ToSingle(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_VideoBoundaryRectangleUpperRightY)
                    {
                        // These two keys assign fields directly, so unlike the others they raise
                        // no change event while loading.
                        result.videoBoundaryRectangleUpperRightY = XmlConvert.ToSingle(childNode.InnerText);
                    }
                    else if (keyName == Resources.XmlElementName_ShowVideo)
                    {
                        result.showVideo = XmlConvert.ToBoolean(childNode.InnerText);
                    }
                }
            }
            // The returned instance is separate from any existing camera preferences; replacing
            // one is up to the caller.
            return result;
        }
    }

}
