/*
 * Keeps a job's raw packet bytes in the inherited JobContent buffer, copying them in when built
 * from a packet and out again in ToBytes, while the XML header passes this config's Type and
 * Version to XmlHelper.
 */
using System;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
	public class JobData : JobReader, IBaseXmlWriter, IByteData
	{
        public JobData()
        {
        }

		public JobData(byte[] pbPacketStream)
		{
            int iSize = pbPacketStream.Length;

            // An empty packet leaves JobContent null, and ToBytes on such an instance
            // returns null.
            if (iSize == 0)
                return;
                            
            int iOffset = 0;

            // The packet is copied into a new array, so later changes to the caller's array leave
            // JobContent unchanged.
            JobContent = new byte[iSize];
            Array.Copy(pbPacketStream, iOffset, JobContent, 0, iSize);
            iOffset += iSize;
		}
         		
		public byte[] ToBytes()
		{
            // A zero-length JobContent assigned directly also yields null here, not an empty
            // array.
            if (JobContent == null || JobContent.Length == 0)
                return null;
                        
            // The result is a fresh copy, so a caller changing it does not alter JobContent.
            byte[] byData = new byte[JobContent.Length];

            int iOffset = 0;

            Array.Copy(JobContent, 0, byData, iOffset, JobContent.Length);
            iOffset += JobContent.Length;
            return byData;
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
        
        public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
        {
            // Not implemented
        }

        public void ToXMLHeader(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLHeader(poWrite, Type, Version);
        }

        public void ToXMLFooter(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }

		#endregion
	}
}
