/*
 * Metafile reader constants: horizontal and vertical text alignment values, the metafile format
 * version, and the window origin corner.
 */
namespace Ixtador.Conversion.Files.Readers.Metafile
{
  internal enum TextAlignmentMode
  {
    TaTopLeft = 0,
    TaRight = 2,
    /// <summary>
    /// Value 6 includes TaRight's bit 2.
    /// </summary>
    TaCenter = 6,
    TaBottom = 8,
    TaBaseLine = 24,
    TaUpdateCp = 1,
  }

  internal enum VerticalTextAlignmentMode
  {
    VtaTopRight = 0,
    VtaBottom = 2,
    VtaCenter = 6,
    VtaLeft = 8,
    VtaBaseLine = 24,
  }

  internal enum WmfVersion
  {
    MetaVersion100 = 0,
    MetaVersion300 = 1,
    Unknown = 2,
  }

  internal enum WindowOrg
  {
    UpperLeft = 0,
    LowerLeft = 1,
  }
}
