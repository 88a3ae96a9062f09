/*
 * Specialises the TRJ shape for a PQJ polyline by supplying a rectangular-line hatch pattern. The
 * pattern's spacing, angle and line style come from inherited members.
 */
using Ixtador.Framework.Hatch;
using System;

#nullable disable

namespace A;

internal class PolylineRectHatchShape : TRJ
{
    public PolylineRectHatchShape(PQJ polyline)
      : base(polyline)
    {
    }
    public override HatchPattern HatchPattern
    {
        get
        {
            HatchPatternRectLine hatchPatternRectLine = default;
      try {
          hatchPatternRectLine = null;
          // When the shape is not hatched, the getter returns null instead of a pattern.
          if (this.IsHatched)
          {
            hatchPatternRectLine = new HatchPatternRectLine();
            hatchPatternRectLine.Spacing = this.HatchSpacing;
            hatchPatternRectLine.Angle = this.HatchPatternAngle;
            hatchPatternRectLine.LineStyle = this.HatchPattrenLineStyle;
          }
          return hatchPatternRectLine;
      }
      catch (Exception ex) {
        QPK.D(ex, this, hatchPatternRectLine);
        throw;
      }
    }
    }
}
