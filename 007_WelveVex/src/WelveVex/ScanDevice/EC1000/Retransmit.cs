/*
 * XmlSerializer maps this class to an element whose "type" and "time" attributes fill the two
 * properties, using the public parameterless constructor.
 */
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.EC1000
{
    public class Retransmit
    {
        string _type; 
        int _time;

        public Retransmit()
        { 

        }

        [XmlAttribute("type")]
        public string TransmitDataType
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// A time attribute that is not an integer fails deserialization.
        /// </summary>
        [XmlAttribute("time")]
        public int TransmitPeriod
        {
            get { return _time; }
            set { _time = value; }
        }

    }
}
