/*
 * Carries a loop job as raw bytes. The byte constructor copies the whole packet into JobContent,
 * and ToBytes copies it back out into a new array, so callers never share storage with the stored
 * content. The XML writer members delegate to XmlHelper; the writer overload of ToXML writes no
 * body.
 */
using System;

namespace LorneLor.CommonLib.Protocol
{
    public class LoopJobData : LoopJobReader, IBaseXmlWriter, IByteData
    {
        public LoopJobData()
        {
        }

        /// <summary>
        /// An empty packet returns early and leaves JobContent null, while a null packet throws
        /// NullReferenceException at Length. The whole packet is taken as job content.
        /// </summary>
        public LoopJobData(byte[] pbPacketStream)
        {
            int iSize = pbPacketStream.Length;
            if (iSize == 0)
            {
                return;
            }

            int iIndex = 0;

            JobContent = new Byte[iSize];
            Array.Copy(pbPacketStream, iIndex, JobContent, 0, iSize);
            iIndex += iSize;

        }

        public Byte[] ToBytes()
        {
            // Returns null, not an empty array, when there is no content.
            if (JobContent == null || JobContent.Length == 0)
            {
                return null;
            }

            // A five-byte JobContent yields a new five-byte copy.
            Byte[] dataArray = new Byte[JobContent.Length];
            int iIndex = 0;

            Array.Copy(JobContent, 0, dataArray, iIndex, JobContent.Length);
            iIndex += JobContent.Length;

            return dataArray;
        }

        #region IBaseXmlWriter Members

        public string ToXML()
        {
            return XmlHelper.ToXML(this, 0, false);
        }

        public string ToXML(uint puiTabIndent)
        {
            return XmlHelper.ToXML(this, puiTabIndent, false);
        }

        public string ToXMLHeader()
        {
            return XmlHelper.ToXMLHeader(this);
        }

        public string ToXMLFooter()
        {
            return XmlHelper.ToXMLFooter(this);
        }

        /// <summary>
        /// Writes nothing, so only the header and footer carry information in writer-based output.
        /// </summary>
        public void ToXML(System.Xml.XmlTextWriter poWrite, uint puiTabIndent)
        {
        }

        public void ToXMLHeader(System.Xml.XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLHeader(poWrite, Type, Version);
        }

        public void ToXMLFooter(System.Xml.XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }
        #endregion
    }
}
