namespace ScanMasterDesigner.Framework;
using System;
using System.Xml;

/// <summary>
/// This is the recent open item
/// </summary>
public class ReopenItem
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ReopenItem()
    {

    }

    /// <summary>
    /// File Path
    /// </summary>
    public string FilePath { get; set; }

    /// <summary>
    /// Deserialize to an actual instance
    /// </summary>
    /// <param name="xmlCode">xml to be deserilazied</param>
    /// <returns>the deserialized instance</returns>
    public static ReopenItem Deserialize(string xmlCode)
    {
        ReopenItem instance = new ReopenItem();
        XmlDocument xDoc = new XmlDocument();
        XmlElement resultNode = xDoc.CreateElement(FileConstants.ReopenItem);
        // Malformed XML throws XmlException here. The fragment becomes children of the wrapper
        // element.
        resultNode.InnerXml = xmlCode;
        if (resultNode.Name == FileConstants.ReopenItem)
        {
            foreach (XmlNode item in resultNode)
            {
                // Other elements are ignored. If FilePath appears more than once, the last one
                // wins, and if it is absent the value stays null.
                if (item.Name == FileConstants.FilePath)
                {
                    instance.FilePath = Convert.ToString(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        return instance;
    }
}
