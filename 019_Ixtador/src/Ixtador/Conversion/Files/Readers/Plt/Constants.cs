/*
 * Plotter reader constants: shape fill pattern codes, and whether line widths are metric or
 * relative.
 */
namespace Ixtador.Conversion.Files.Readers.Plt
{
  internal enum ShapeFillingType
  {
    None = 0,
    Solid1 = 1,
    Solid2 = 2,
    Parallel = 3,
    Cross = 4,
    Shading = 10,
    HpglUser = 11,
    PclCross = 21,
    PclUser = 22,
  }

  internal enum WidthUnit
  {
    Metric = 0,
    Relative = 1,
  }

};
