namespace ScanMasterDesigner.Framework;
using System;
using System.Windows.Media.Imaging;
using System.Xml;

/// <summary>
/// This is the array class for recent item
/// </summary>
public class RecentItem
{
    #region Constructors
    public RecentItem(string fileName, bool pinned, int index)
    {
        this.FileName = fileName;
        this.Pinned = pinned;
        this.ItemIndex = index;
    }
    public RecentItem()
    {

    }
    #endregion

    #region Properties
    /// <summary>
    /// File Name
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// flag to check whether file is pinned
    /// </summary>
    public bool Pinned { get; set; }

    /// <summary>
    /// item indes
    /// </summary>
    public int ItemIndex { get; set; }

    /// <summary>
    /// Thumbnail image of associated projects
    /// </summary>
    public BitmapImage ThumbnailPreview { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Clone this Instance
    /// </summary>
    /// <returns>cloned instance</returns>
    public RecentItem Clone()
    {
        // ThumbnailPreview is not copied, so a clone starts with no thumbnail.
        RecentItem clonedInstance = new RecentItem();
        clonedInstance.FileName = this.FileName; ;
        clonedInstance.Pinned = this.Pinned;
        clonedInstance.ItemIndex = this.ItemIndex;
        return clonedInstance;
    }

    /// <summary>
    /// Deseialize an instnace
    /// </summary>
    /// <param name="xmlCode">xml code</param>
    /// <returns>instance</returns>
    public static RecentItem Deserialize(string xmlCode)
    {
        RecentItem instance = new RecentItem();
        XmlDocument xDoc = new XmlDocument();
        XmlElement resultNode = xDoc.CreateElement(FileConstants.RecentItem);
        // The fragment becomes children of a wrapper element. Malformed XML throws XmlException
        // here.
        resultNode.InnerXml = xmlCode;
        // The wrapper was created with this name, so the check always passes; the children decide
        // what is read.
        if (resultNode.Name == FileConstants.RecentItem)
        {
            // Unknown elements are skipped. ItemIndex is never read, so it stays 0.
            foreach (XmlNode item in resultNode)
            {
                switch (item.Name)
                {
                    case (FileConstants.FileName):
                        instance.FileName = Convert.ToString(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case (FileConstants.Pinned):
                        // Accepts only "True" or "False", ignoring case and surrounding spaces;
                        // anything else throws FormatException.
                        instance.Pinned = Convert.ToBoolean(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
        }
        return instance;
    }
    #endregion
}
