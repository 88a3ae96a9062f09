/*
 * Declares PDF reader contracts: resolving dictionary entries and indirect references to objects,
 * and decoding a byte array into a MemoryStream.
 */
using System.IO;
using System.Xml.Serialization;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
  #region Pdf Core
  internal interface IPdfDataExposer
  {
    PdfObject GetKnownDirectObject(PdfDictionary parentDictionary, string key);
    PdfObject GetIndirectObject(PdfIndirectReference indirectReference);
  }
  #endregion

  #region Decoding
  internal interface IPdfFilter
  {
    MemoryStream Decode(byte[] dataArray);
  }
  #endregion
}
