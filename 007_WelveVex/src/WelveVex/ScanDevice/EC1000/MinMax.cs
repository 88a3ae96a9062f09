/*
 * Holds a pair of float bounds that can be set directly, read from an XML element's attributes, or
 * written back out as a new XML element. Reading and writing both use the invariant culture, so a
 * value such as 2.5 round-trips the same on any machine locale.
 */
using System;
using System.Xml; 
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Globalization;


namespace WelveVex.ScanDevice.EC1000
{
    public class MinMax
    {
        #region Variables
        private float _min; 
        private float _max;
        #endregion

        #region Constructors
        public MinMax() { }
        public MinMax(float min, float max)
        {
            this._min = min; 
            this._max = max; 
        }
        /// <summary>
        /// Attribute names match case-insensitively and any other attributes are skipped. A bound
        /// with no attribute stays 0. A value float.Parse cannot read throws, which leaves the
        /// object unbuilt.
        /// </summary>
        public MinMax(XmlAttributeCollection attributes)
        {
            foreach (XmlAttribute item in attributes)
            {
                if(string.Compare(item.Name, "min", StringComparison.OrdinalIgnoreCase) == 0 )
                    this._min = float.Parse(item.Value, System.Globalization.CultureInfo.InvariantCulture);
                else if(string.Compare(item.Name, "max", StringComparison.OrdinalIgnoreCase) == 0)
                    this._max = float.Parse(item.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region Properties
        public float Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        } 

        public float Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Only an XmlDocument can create the element, so any other IXPathNavigable gives null. The
        /// element is not appended to the document; the caller must insert it. Min 0.5 and max 10
        /// give nodeName with min="0.5" max="10".
        /// </summary>
        public IXPathNavigable Serialize(IXPathNavigable xmlDoc, string nodeName)
        {
            XmlDocument doc = xmlDoc as XmlDocument;

            if (doc != null)
            {
                XmlElement xmlElement = doc.CreateElement(nodeName); 
                xmlElement.SetAttribute("min", this.Min.ToString(CultureInfo.InvariantCulture));
                xmlElement.SetAttribute("max", this.Max.ToString(CultureInfo.InvariantCulture));

                return xmlElement; 
            }
            else
                return null; 
        }

        #endregion

    }
}
