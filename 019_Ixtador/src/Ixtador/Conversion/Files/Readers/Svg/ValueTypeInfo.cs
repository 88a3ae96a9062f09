/*
 * Kind of SVG value: x or width, y or height, or length.
 */
namespace Ixtador.Conversion.Files.Readers.Svg
{
  internal enum ValueTypeInfo
  {
    XCoordinateOrWidthValue,
    YCoordinateOrHeightValue,
    LengthValue
  }
}
