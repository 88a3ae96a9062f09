/*
 * Adds XML writing and value comparison to the correction table reader it extends. The string
 * ToXML variants delegate to XmlHelper. The writer overload emits the table's CorrectOffsets as
 * three elements, one comma-separated list per axis. Equals and GetHashCode both work from the
 * point coordinates, so equal tables give equal hashes.
 */
using System;
using System.Xml;
using System.Text;

namespace LorneLor.CommonLib.Protocol
{
  /// <summary>
  /// Summary description for CorrTableData.
  /// </summary>
  public class CorrTableData : CorrTableReader, IBaseXmlWriter
  {
    // Attributes

    // Construction/Destruction
    public CorrTableData()
    { }
    #region IBaseXmlWriter methods
    public string     ToXML()
    {
      return XmlHelper.ToXML(this, 0, false);
    }
    public string     ToXML(uint puiTabIndent)
    {
      return XmlHelper.ToXML(this, puiTabIndent, false);
    }
    public string     ToXMLHeader()
    {
      return XmlHelper.ToXMLHeader(this);
    }
    public string     ToXMLFooter()
    {
      return XmlHelper.ToXMLFooter(this);
    }
    public void       ToXML(XmlTextWriter poWrite, uint puiTabIndent)
    {
      // The tab indent level sets the leading whitespace, so child elements sit one tab deeper
      // than the enclosing header.
      string            strIndent = XmlHelper.Indent(puiTabIndent);
        
      poWrite.WriteWhitespace("\r\n" + strIndent + "\t");              
      StringBuilder strBuilder = new StringBuilder();
      // Points are split by axis, keeping their order in every list: offsets (1,2,3) and (4,5,6)
      // give x-axis "1,4", y-axis "2,5" and z-axis "3,6", with no comma before the first value.
      foreach(General.Point3D poPt in CorrectOffsets)
        if (strBuilder.Length == 0)
          strBuilder.Append(poPt.X.ToString());
        else
          strBuilder.Append("," + poPt.X.ToString());             
      poWrite.WriteElementString("x-axis", strBuilder.ToString());

      poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
      strBuilder = new StringBuilder();
      foreach(General.Point3D poPt in CorrectOffsets)
        if (strBuilder.Length == 0)
          strBuilder.Append(poPt.Y.ToString());
        else
          strBuilder.Append("," + poPt.Y.ToString());             
      poWrite.WriteElementString("y-axis", strBuilder.ToString());

      poWrite.WriteWhitespace("\r\n" + strIndent + "\t");
      strBuilder = new StringBuilder();
      foreach(General.Point3D poPt in CorrectOffsets)
        if (strBuilder.Length == 0)
          strBuilder.Append(poPt.Z.ToString());
        else
          strBuilder.Append("," + poPt.Z.ToString());   
      poWrite.WriteElementString("z-axis", strBuilder.ToString());

      // Ends with a newline at the outer indent so the footer's closing tag lines up with the
      // header.
      poWrite.WriteWhitespace("\r\n" + strIndent);
    }
    public void       ToXMLHeader(XmlTextWriter poWrite)
    {
      XmlHelper.ToXMLHeader(poWrite, Type, Version);
    }
    public void       ToXMLFooter(XmlTextWriter poWrite)
    {
      XmlHelper.ToXMLFooter(poWrite);
    }
    #endregion IBaseXmlWriter methods

    #region object overrides
    public override bool Equals(object obj)
    {
      // Only tables of exactly the same runtime type can be equal. Tables with different point
      // counts are unequal; otherwise points are compared by value up to TotalPoints.
      if (obj == null || GetType() != obj.GetType())
        return false;
      CorrTableData obj2 = obj as CorrTableData;
      if (obj2 == null)
        return false;
      if (TotalPoints != obj2.TotalPoints)
        return false;

      for(int i=0; i<TotalPoints; i++)
      {
        General.Point3D oCurr1 = this[i] as General.Point3D;
        General.Point3D oCurr2 = obj2[i] as General.Point3D;
        if (oCurr1.X != oCurr2.X || oCurr1.Y != oCurr2.Y || oCurr1.Z != oCurr2.Z)
          return false;
      }
      return true;
    }
    public override int GetHashCode()
    {
      // Mixes X, Y and Z of every point in table order using the 17/37 scheme; a table with no
      // points hashes to 17, and tables that Equals treats as equal produce the same value.
      int h = 17;
      for(int i=0; i<TotalPoints; i++)
      {
        General.Point3D oCurr1 = this[i] as General.Point3D;
        h = 37*h + oCurr1.X.GetHashCode();
        h = 37*h + oCurr1.Y.GetHashCode();
        h = 37*h + oCurr1.Z.GetHashCode();
      }
      return h;
    }
    #endregion

    #region properties
    public virtual string     FileExtension
    {
      get 
      {
        return null;
      }
    }
		#endregion properties
		
		#region implements IBaseFile
		public virtual void FromFile(string pstrFileName)
		{
		}
    #endregion implements IBaseFile

    #region Unit Test
    #endregion Unit Test
  }
}
