using LorneLor.ECUtilsMain;

namespace LorneLor.SessionMain
{
    /// <summary>
    /// Reads one element's text or attribute from an XML string, skipping the first
    /// iElementSkipCount matches: the reader of the controller utilities (ECUtils.ReadFromXML).
    /// </summary>
    public class XmlBookmarkReader
    {
        private ECUtils m_oUtils = new ECUtils();

        public bool ReadFromXML(string pstrData, int iElementSkipCount, string strSearchElement, string strSearchAttribute, out string strOutString)
        {
            return m_oUtils.ReadFromXML(pstrData, iElementSkipCount, strSearchElement, strSearchAttribute, out strOutString);
        }
    }
}
