using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Interfaces
{
    /// <summary>
    /// Explodes the custom shapes that <see cref="ShapeExploder"/> does not know. Each method
    /// returns true when it added nothing for the shape.
    /// </summary>
    public interface IShapeExploder
    {
        bool ExplodeToDotsAndLines(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize);

        bool ExplodeToDotsAndPolylines(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize);

        bool ExplodeToDotsLinesAndArcs(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize);

        bool ExplodeToDotsLinesPolylinesAndArcs(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize);

        bool ExplodeOneLevel(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize);
    }
}
