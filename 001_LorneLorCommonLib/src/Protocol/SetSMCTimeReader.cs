/*
 * Holds the time text of a SetSMCTime message. The byte constructor skips the 4-byte ID and drops
 * the final terminator byte, so a 10-byte array yields 5 characters.
 */
namespace LorneLor.CommonLib.Protocol;



using System.Text;



public class SetSMCTimeReader
  {
    public static readonly int ID = 0x47A;
    private string m_TimeToSet = "";

    public SetSMCTimeReader() { }

    public SetSMCTimeReader(byte[] pbyteData)
    {
      int iIndex = 4;
      this.TimeToSet = Encoding.ASCII.GetString(pbyteData, iIndex,
               pbyteData.GetLength(0) - iIndex - 1);
    }

    public string TimeToSet
    {
      get { return m_TimeToSet; }
      set { m_TimeToSet = value; }
    }


  }
